/*
 * Window shown while an add-MQTT task runs. It keeps the waiting behaviour of WaitingBoxForm and
 * only sets the prompt text, which it looks up through the language helper so the text follows the
 * configured language.
 */
using Mimevan.Tools.UI.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加MQTT任务界面
    /// </summary>
    public class AddMQTTTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI,
        ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter,
        ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public AddMQTTTaskPage() : base()
        {
            this.SuspendLayout();
            string nameValue = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.AddMQTT}");
            this.Prompt = nameValue;
            this.ResumeLayout(true);
        }
    }
}

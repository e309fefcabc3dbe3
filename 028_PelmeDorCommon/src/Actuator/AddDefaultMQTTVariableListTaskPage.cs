/*
 * Defines the waiting-box form shown while a list of default MQTT variables is being added; its
 * constructor only replaces the prompt with translated text.
 */
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加默认MQTT变量列表任务界面
    /// </summary>
    public class AddDefaultMQTTVariableListTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        /// <summary>
        /// 任务UI类构造函数
        /// </summary>
        public AddDefaultMQTTVariableListTaskPage() : base()
        {
            base.SuspendLayout();

            // The key goes to Translate exactly as it is spelled here, so the language resource
            // entry must use the same spelling.
            string prompt = LanguageHelper.Translate("${MQTT.Default.Actuator.AddVaribaleList}");

            base.Prompt = prompt;

            // Passing true makes the form carry out any layout deferred since SuspendLayout, so it
            // is laid out with the new prompt in place.
            base.ResumeLayout(true);
        }
    }
}

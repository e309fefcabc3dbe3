/*
 * Waiting-box form for updating a system variable list. It uses the same translation key as
 * UpdateSytavikMQTTVariableListAyncTaskPage, so both show the same prompt. ITTReporter.Task
 * forwards to base.Task.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class UpdateSytavikMQTTSystemVariableListAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public UpdateSytavikMQTTSystemVariableListAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.UpdateVariableList}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }
}

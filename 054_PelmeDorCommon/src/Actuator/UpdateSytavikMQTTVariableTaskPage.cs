/*
 * Defines the waiting-box forms for updating one Sytavik MQTT variable and for updating a variable
 * list. Both set a translated prompt while layout is suspended and then resume it with a relayout.
 * Both forward the explicit ITTReporter.Task to base.Task, so the task framework sees the form's
 * own task value.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class UpdateSytavikMQTTVariableAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public UpdateSytavikMQTTVariableAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.UpdateVariableNP}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }
    /// <summary>
    /// Its translation key matches that of UpdateSytavikMQTTSystemVariableListAyncTaskPage, so
    /// changing that key's text changes both prompts.
    /// </summary>
    public class UpdateSytavikMQTTVariableListAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public UpdateSytavikMQTTVariableListAyncTaskPage()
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

/*
 * Defines three waiting-box forms for add operations: one for a Sytavik MQTT entry, one for a
 * single variable and one for a variable list. They differ only in the translation key that
 * supplies the prompt. Each constructor suspends layout, sets Prompt from
 * TATKConfiguration.LanguageHelper, then resumes layout with an immediate relayout, so the new
 * text is laid out once. Each form also implements ITTReporter.Task explicitly and forwards it to
 * the base Task, so the task framework and the form read and write one value.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class AddSytavikMQTTAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public AddSytavikMQTTAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.AddMQTT}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        /// <summary>
        /// Only reached through an ITTReporter reference; it keeps no storage of its own, so
        /// setting it here is the same as setting base.Task.
        /// </summary>
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }

    public class AddSytavikMQTTVariableAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public AddSytavikMQTTVariableAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.AddVariableNP}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }

    public class AddSytavikMQTTVariableListAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public AddSytavikMQTTVariableListAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.AddVaribaleList}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }
}

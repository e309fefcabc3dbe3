/*
 * Defines three waiting-box forms for delete operations: one for a Sytavik MQTT entry, one for a
 * single variable and one for a variable list. Only the translation key behind the prompt differs.
 * Each constructor sets Prompt between SuspendLayout and ResumeLayout(true), so the control is
 * laid out once with the translated text. The explicit ITTReporter.Task implementation forwards to
 * base.Task, so a task set through the interface is the one the base form holds.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class DeleteSytavikMQTTAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public DeleteSytavikMQTTAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.DeleteMQTT}");
            this.Prompt = prompt;

            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }

    public class DeleteSytavikMQTTVariableAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public DeleteSytavikMQTTVariableAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.DeleteVariableNP}");
            this.Prompt = prompt;

            this.ResumeLayout(true);
        }
        /// <summary>
        /// The getter and setter both go to base.Task, so the interface and the class always agree
        /// on the task.
        /// </summary>
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }

    public class DeleteSytavikMQTTVariableListAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public DeleteSytavikMQTTVariableListAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.DeleteVariableList}");
            this.Prompt = prompt;

            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task{
            set => base.Task = value;
            get => base.Task;
        }
    }
}

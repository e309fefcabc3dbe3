/*
 * Waiting-box form for the TSL export, with its prompt taken from a translation key. Layout is
 * suspended while the prompt is set and resumed with a relayout. The explicit ITTReporter.Task
 * forwards to the base Task.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class ExportSytavikMQTTTSLVariableAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public ExportSytavikMQTTTSLVariableAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.Sytavik.ExportTSL}");
            this.Prompt = prompt;
          
            this.ResumeLayout(true);
        }
        object TorvoLin.Common.TATK.ITTReporter.Task
        {
            set => base.Task = value;
            get => base.Task;
        }
    }
}

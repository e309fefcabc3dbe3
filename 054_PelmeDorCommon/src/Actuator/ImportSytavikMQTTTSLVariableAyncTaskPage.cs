/*
 * Waiting-box form for the TSL import, with its prompt read from a translation key. The prompt is
 * set while layout is suspended, and the explicit ITTReporter.Task forwards to the base Task.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    public class ImportSytavikMQTTTSLVariableAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public ImportSytavikMQTTTSLVariableAyncTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${MQTT.Actuator.Sytavik.ImportTSL}");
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

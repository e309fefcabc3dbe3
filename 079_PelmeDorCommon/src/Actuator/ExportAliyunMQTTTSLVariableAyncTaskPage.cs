/*
 * A waiting dialog used as the UI of the TSL variable export task, whose constructor sets the
 * dialog prompt to the translated export message.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator
{
    public class ExportAliyunMQTTTSLVariableAyncTaskPage : 
        WaitingBoxForm, ITTReporter
    {
        public ExportAliyunMQTTTSLVariableAyncTaskPage()
        {
            SuspendLayout();
            
            string promptString = TATKConfiguration.LanguageHelper.Translate(
                "${MQTT.Aliyun.Actuator.ExportTSL}"
                );            
            Prompt = promptString;

            ResumeLayout();
        }


        /// <summary>
        /// The explicit ITTReporter.Task reads and writes the Task property inherited from
        /// WaitingBoxForm, so the interface and the form share one value.
        /// </summary>
        object ITTReporter.Task 
        {
            set 
            {
                Task = value;
            }
            get 
            {
                return Task;
            }
        }
    }
}

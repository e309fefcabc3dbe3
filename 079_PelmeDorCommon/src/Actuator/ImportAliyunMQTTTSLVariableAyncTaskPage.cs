/*
 * A waiting dialog used as the UI of the TSL variable import task, whose constructor sets the
 * dialog prompt to the translated import message.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator
{
    public class ImportAliyunMQTTTSLVariableAyncTaskPage : 
        WaitingBoxForm, ITTReporter
    {
        public ImportAliyunMQTTTSLVariableAyncTaskPage()
        {
            SuspendLayout();
            
            string promptString = TATKConfiguration.LanguageHelper.Translate(
                "${MQTT.Aliyun.Actuator.ImportTSL}"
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

/*
 * Waiting dialog for the LOC add action: its prompt comes from the language helper at
 * construction, and the ITTReporter Task property reads and writes the Task inherited from
 * WaitingBoxForm.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    public class AddLOCTaskPage : WaitingBoxForm, ITTReporter
    {
        public AddLOCTaskPage()
        {
            SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate(
                "${P500.LOC.Actuator.Add}");
            this.Prompt = prompt;

            ResumeLayout(true);
        }

        object ITTReporter.Task
        {
            get
            {
                return this.Task;
            }

            set
            {
                this.Task = value;
            }
        }
    }
}

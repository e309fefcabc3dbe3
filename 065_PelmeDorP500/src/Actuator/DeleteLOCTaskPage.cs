/*
 * Waiting dialog for the LOC delete action. Its prompt is translated once at construction, and the
 * ITTReporter Task property reads and writes the Task inherited from WaitingBoxForm.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    public class DeleteLOCTaskPage : WaitingBoxForm, ITTReporter
    {
        public DeleteLOCTaskPage()
        {
            SuspendLayout();
            
            string prompt = TATKConfiguration.LanguageHelper.Translate(
                "${P500.LOC.Actuator.Delete}");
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

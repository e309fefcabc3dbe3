/*
 * A waiting-box form for the delete-CPU task. Its reporter Task maps onto the base form's task,
 * and its prompt is a translated key applied while layout is suspended.
 */
using Mimevan.Tools.App.Local;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator
{
    public class DeleteCPUAyncTaskPage : WaitingBoxForm, ITTReporter
    {
        object ITTReporter.Task
        {
            get { return base.Task; }
            set { base.Task = value; }
        }

        public DeleteCPUAyncTaskPage()
        {
            this.SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.CPU.Actuator.Delete}");
            base.Prompt = prompt;

            this.ResumeLayout(true);
        }
    }
}

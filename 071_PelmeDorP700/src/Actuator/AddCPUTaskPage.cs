/*
 * A waiting-box form for the add-CPU task whose reporter Task property reads and writes the base
 * form's task.
 */
using Mimevan.Tools.App.Local;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator
{
    public class AddCPUTaskPage : WaitingBoxForm, ITTReporter
    {
        object ITTReporter.Task
        {
            get { return base.Task; }
            set { base.Task = value; }
        }

        public AddCPUTaskPage()
        {
            // Layout stays suspended while the translated prompt is set, and ResumeLayout(true)
            // then runs one layout pass.
            this.SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.CPU.Actuator.Add}");
            base.Prompt = prompt;

            this.ResumeLayout(true);
        }
    }
}

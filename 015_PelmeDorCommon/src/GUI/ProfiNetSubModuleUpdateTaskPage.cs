/*
 * Waiting box shown while the update task runs, with a translated prompt and the task object
 * exposed through ITTReporter.Task.
 */
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    public class ProfiNetSubModuleUpdateTaskPage : WaitingBoxForm,
        ITTUI, ILoggerGUI
    {
        public ProfiNetSubModuleUpdateTaskPage()
        {
            string prompt = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Actuator.UpdateModule}");
            this.SuspendLayout();
            this.Prompt = prompt;
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Explicit interface property that reads and writes the inherited Task property.
        /// </summary>
        object ITTReporter.Task
        {
            get => this.Task;
            set => this.Task = value;
        }
    }
}

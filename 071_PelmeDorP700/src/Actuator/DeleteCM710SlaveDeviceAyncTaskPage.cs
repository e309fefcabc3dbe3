/*
 * A waiting-box form shown while a CM710 slave device is deleted. The explicit ITTReporter.Task
 * forwards to the base form's Task, and the constructor sets a translated prompt while layout is
 * suspended.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator
{
    public class DeleteCM710SlaveDeviceAyncTaskPage : WaitingBoxForm, ITTReporter
    {
        object ITTReporter.Task
        {
            get { return base.Task; }
            set { base.Task = value; }
        }

        public DeleteCM710SlaveDeviceAyncTaskPage()
        {
            this.SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Actuator.Slave.DeleteCM710Device}");
            base.Prompt = prompt;

            this.ResumeLayout(true);
        }
    }
}

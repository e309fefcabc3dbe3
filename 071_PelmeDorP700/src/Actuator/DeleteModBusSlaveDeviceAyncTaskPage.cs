/*
 * Waiting dialog for deleting a ModBus slave device. The constructor sets its prompt from a
 * translated language key between SuspendLayout and ResumeLayout.
 */
using System.Windows.Forms;
using NLog;
using TorvoLin.Common.TATK;
using TorvoLin;
namespace PelmeDor.P700.Actuator
{
    public class DeleteModBusSlaveDeviceAyncTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter
    {
        public DeleteModBusSlaveDeviceAyncTaskPage()
        {
            this.SuspendLayout();
            this.Prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Actuator.Slave.DeleteModBusSlaveDevice}");
            this.ResumeLayout(true);
        }
        #region ITTReporter
        /// <summary>
        /// Forwards both get and set to the base form's Task, so code that uses ITTReporter reaches
        /// the same value.
        /// </summary>
        object ITTReporter.Task
        {
            get { return base.Task; }
            set { base.Task = value; }
        }
        #endregion
    }
}

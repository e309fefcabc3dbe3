/*
 * Waiting dialog that UpdateDI510ChannelListActuatorImpl creates through its UI worker during a
 * channel list update. It shows the translated channel-list prompt and exposes its inherited Task
 * through ITTReporter.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    public class UpdateChannelListAyncTaskPage : WaitingBoxForm, ITTReporter
    {
        public UpdateChannelListAyncTaskPage()
        {
            SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate(
                "${P500.Channel.Actuator.UpdateList}");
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

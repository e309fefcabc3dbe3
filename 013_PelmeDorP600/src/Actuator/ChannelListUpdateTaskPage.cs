/*
 * Waiting dialog shown while the channel list is updated, with its prompt taken from the language
 * helper's translation.
 */
using System.ComponentModel;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator
{
    [ToolboxItem(false)]
    public class ChannelListUpdateTaskPage : WaitingBoxForm, ITTUI
    {
        public ChannelListUpdateTaskPage()
        {
            SuspendLayout();
            var prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.Actuator.UpdateChannelList}");
            Prompt = prompt;
            ResumeLayout(true);
        }

        /// <summary>
        /// Routes the interface's Task onto the base form's Task.
        /// </summary>
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}

/*
 * Waiting dialog shown while a channel group is added, with its prompt taken from the language
 * helper's translation.
 */
using System.ComponentModel;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator
{
    [ToolboxItem(false)]
    public class ChannelGroupAddTaskPage : WaitingBoxForm, ITTUI
    {
        public ChannelGroupAddTaskPage()
        {
            SuspendLayout();
            var prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.Actuator.AddGroup}");
            Prompt = prompt;
            ResumeLayout(true);
        }

        /// <summary>
        /// Routes the interface's Task onto the base form's Task.
        /// </summary>
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}

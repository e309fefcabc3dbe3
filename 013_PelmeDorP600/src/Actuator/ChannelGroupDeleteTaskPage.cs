/*
 * Waiting dialog shown while a channel group is deleted, with its prompt taken from the language
 * helper's translation.
 */
using System.ComponentModel;
using TorvoLin.Common.TATK;


namespace PelmeDor.P600.Actuator
{
    [ToolboxItem(false)]
    public class ChannelGroupDeleteTaskPage : WaitingBoxForm, ITTUI
    {
        public ChannelGroupDeleteTaskPage()
        {
            SuspendLayout();
            var prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.Actuator.DeleteGroup}");
            Prompt = prompt;
            ResumeLayout(true);
        }

        /// <summary>
        /// Routes the interface's Task onto the base form's Task.
        /// </summary>
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}

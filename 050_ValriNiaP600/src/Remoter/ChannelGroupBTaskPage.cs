/*
 * A progress form shown while the channel group list is updated. It follows the pattern of the
 * fetch form but also overrides success. Each of the four outcomes, timeout, error, failure and
 * success, shows one modal box with its own "UpdateChannelGroupList" message key. The first three
 * use the error title and icon; success uses the info title and the Information icon. The
 * constructor sets the prompt from the unsuffixed key.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class ChannelGroupBTaskPage : ProgressTaskForm, ITTUI
    {
        /// <summary>
        /// Blocks on a modal error box owned by this form until OK is pressed, then returns true;
        /// task is ignored.
        /// </summary>
        public override bool OnTimeout(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateChannelGroupList.Timeout}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Uses the ".Error" key; otherwise identical to OnTimeout.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateChannelGroupList.Error}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Uses the ".Failed" key; param is not read.
        /// </summary>
        public override bool OnFailed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateChannelGroupList.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// The only handler that uses the "MessageType.Info" title and the Information icon, which
        /// marks the update as done.
        /// </summary>
        public override bool OnSucceed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Info}");
            string content= TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateChannelGroupList.Succeed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return true;
        }
        public ChannelGroupBTaskPage()
        {
            // SuspendLayout and ResumeLayout(true) keep the Prompt assignment from triggering
            // layout twice.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateChannelGroupList}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

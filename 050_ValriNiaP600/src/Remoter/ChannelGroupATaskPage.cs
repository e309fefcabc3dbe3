/*
 * A progress form shown while the channel group list is fetched. The constructor sets its prompt
 * from a translated key. Timeout, error and failure each show a modal error box with the shared
 * error title and their own message key, so the user can tell the three cases apart. No success
 * handler is overridden here, so the fetched list is reported only through what the form does by
 * default.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class ChannelGroupATaskPage : ProgressTaskForm, ITTUI
    {
        /// <summary>
        /// The task argument is not read; the box blocks until the user presses OK, and the method
        /// then returns true.
        /// </summary>
        public override bool OnTimeout(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetChannelGroupList.Timeout}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Uses the ".Error" message key instead of ".Timeout"; the rest matches OnTimeout.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetChannelGroupList.Error}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Same pattern with the ".Failed" key; param is ignored and true is returned.
        /// </summary>
        public override bool OnFailed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetChannelGroupList.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }
        public ChannelGroupATaskPage()
        {
            // The prompt key is the bare "GetChannelGroupList" key, without the suffixes that the
            // message handlers use.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetChannelGroupList}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

/*
 * A waiting-box form shown while a device is activated. The constructor sets its prompt from a
 * translated key. Error and failure share the "Device.Active.Set.Failed" message, while timeout
 * has its own ".Set.Timeout" key. Success shows an information box, so each of the four outcomes
 * gives the user exactly one modal dialog.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class DeviceActiveBTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// Shows the shared set-failure message in a modal error box, then returns true; task is
        /// ignored.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Set.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Same message key as OnError, so error and failure are not told apart.
        /// </summary>
        public override bool OnFailed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Set.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// The only failure path with its own key, ".Set.Timeout", so a timeout can be reported
        /// apart from errors.
        /// </summary>
        public override bool OnTimeout(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Set.Timeout}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Uses the info title and the Information icon to confirm the activation; param is not
        /// read.
        /// </summary>
        public override bool OnSucceed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Info}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Set.Succeed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
        public DeviceActiveBTaskPage()
        {
            // The prompt key "Active.Device.Set" differs in segment order from the handler keys;
            // ResumeLayout(true) applies pending layout at once.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Active.Device.Set}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

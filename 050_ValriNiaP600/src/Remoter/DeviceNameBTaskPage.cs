/*
 * A waiting-box form shown while a device is renamed. The constructor sets its prompt from a
 * translated key. Error, failure and success each show one modal box with their own
 * "UpdateDeviceName" message key; success uses the info title and Information icon. Timeout is not
 * overridden.
 */
using System.Windows.Forms;


using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class DeviceNameBTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// Shows the ".Error" message in a modal error box owned by this form, then returns true;
        /// task is not read.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateDeviceName.Error}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Same as OnError with the ".Failed" key.
        /// </summary>
        public override bool OnFailed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateDeviceName.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Confirms the rename with an information box; the parameter is ignored and true is
        /// returned.
        /// </summary>
        public override bool OnSucceed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Info}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateDeviceName.Succeed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return true;
        }
        public DeviceNameBTaskPage()
        {
            // SuspendLayout and ResumeLayout(true) bracket the Prompt assignment so that layout
            // runs once.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateDeviceName}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

/*
 * A waiting-box form shown while a device's activation status is read. The constructor sets its
 * prompt from a translated key. Error, failure and timeout are all overridden, and all three show
 * the same "Device.Active.Get.Failed" message under the error title, so the user sees one message
 * whatever went wrong. No success handler is overridden.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class DeviceActiveATaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// Shows the shared failure message in a modal box owned by this form, then returns true;
        /// task is not read.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Get.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Same key and box as OnError, so the two cases look the same to the user.
        /// </summary>
        public override bool OnFailed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Get.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// A timeout also maps to the ".Get.Failed" key; there is no separate timeout message.
        /// </summary>
        public override bool OnTimeout(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Device.Active.Get.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        public DeviceActiveATaskPage()
        {
            // The prompt key orders its segments as "Active.Device.Get", unlike the
            // "Device.Active.Get" keys used by the handlers.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Active.Device.Get}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

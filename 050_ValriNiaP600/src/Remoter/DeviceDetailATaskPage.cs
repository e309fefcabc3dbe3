/*
 * A waiting-box form shown while device details are fetched. The constructor sets its prompt from
 * a translated key. Only error and failure are overridden, each with its own "GetDeviceDetail"
 * message key in a modal error box; timeout and success are left to the form's default handling.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class DeviceDetailATaskPage : WaitingBoxForm, ITTUI
    {

        /// <summary>
        /// Shows the ".Error" message under the error title and blocks until OK is pressed; returns
        /// true.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetDeviceDetail.Error}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// Uses the ".Failed" key; its parameter is named task here but is not read.
        /// </summary>
        public override bool OnFailed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetDeviceDetail.Failed}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }
        public DeviceDetailATaskPage()
        {
            // The prompt comes from the unsuffixed "GetDeviceDetail" key; the layout is suspended
            // while it is set.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetDeviceDetail}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

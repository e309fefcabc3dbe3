/*
 * A waiting-box form for a blink request. The constructor sets its prompt from a translated
 * language key. The one outcome it overrides, failure, shows a modal error box whose title and
 * text are also translated.
 */
using System.Windows.Forms;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    public class BlinkTaskPage : WaitingBoxForm, ITTUI
    {

        /// <summary>
        /// Shows a modal error box owned by this form, then returns true; param is never read.
        /// </summary>
        public override bool OnFailed(object param)
        {
            string content = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Blink.Failed}");
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            MessageBox.Show(this, content, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        public BlinkTaskPage()
        {
            // Layout is suspended while Prompt is set, and ResumeLayout(true) then runs any
            // pending layout pass at once.
            this.SuspendLayout();
            string promt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.Blink}");
            this.Prompt = promt;
            this.ResumeLayout(true);
        }
    }
}

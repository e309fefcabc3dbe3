/*
 * Waiting dialog with a cancel button in its corner. A click cancels the task through
 * ITTInstance.Cancel only when the task is an ITTInstance and the inherited OnCancel check returns
 * true. CanCancel reads the button state directly, but a write is posted to the root GUI. Load and
 * Resize keep the button 10 pixels from the bottom-right edge.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoLin.Common.TATK
{
    [ToolboxItem(false)]
    public partial class WaitTaskForm : WaitingBoxForm
    {
        public override bool CanCancel
        {
            get => this.cancelBtn.Enabled;
            set
            {
                // BeginInvoke returns at once, so a read right after a write may still see the old
                // value.
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                {
                    this.cancelBtn.Enabled = value;
                }));
            }
        }

        private bool ShieldEvent = false;

        private PictureBox cancelBtn;

        public WaitTaskForm()
        {
            InitializeComponent();
        }

        protected virtual void cancelBtn_Click(object sender, EventArgs e)
        {
            // While ShieldEvent is set, a click that arrives before the earlier one has finished
            // is ignored.
            if (this.ShieldEvent)
                return;

            this.ShieldEvent = true;

            if (this.Task is ITTInstance ttinst)
            {
                if (this.OnCancel(this.Task))
                    ttinst.Cancel();
            }

            this.ShieldEvent = false;
        }

        private void WaitTaskForm_Load(object sender, EventArgs e)
        {
            this.cancelBtn.BackColor = this.InnerBackColor;
            // Mono scales the form for its font after the last Resize, which leaves the anchored
            // button outside the form; placing it again here keeps it in the corner.
            WaitTaskForm_Resize(sender, e);
        }

        private void WaitTaskForm_Resize(object sender, EventArgs e)
        {
            //在窗口大小被用户调整时，cancelBtn按钮需要自动调整位置；
            int hei = this.Height;
            int wid = this.Width;
            // For example, with Width 353 and a 30-pixel button, x = 353 - 10 - 30 = 313.
            int x = wid - 10 - this.cancelBtn.Width;
            int y = hei - 10 - this.cancelBtn.Height;
            this.cancelBtn.Left = x;
            this.cancelBtn.Top = y;
        }
    }
}

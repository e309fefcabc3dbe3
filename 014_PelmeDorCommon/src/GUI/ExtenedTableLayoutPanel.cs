/*
 * A table layout panel that draws its background as a see-through fill of BackColor, with the
 * alpha taken from the Opacity percentage. It also asks Windows for the transparent extended
 * window style, so whatever lies beneath the panel can show through the fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    public class ExtenedTableLayoutPanel : TableLayoutPanel
    {
        private const int WS_EX_TRANSPARENT = 0x20;
        private int opacity = 50;
        public ExtenedTableLayoutPanel()
        {
            // With the Opaque style, the default background erase is skipped, so the translucent
            // fill in OnPaint is the only background that is drawn.
            this.SetStyle(ControlStyles.Opaque, true);
        }

        [System.ComponentModel.DefaultValue(50)]
        public int Opacity
        {
            get { return opacity; }
            set
            {
                // Accepts 0 to 100 inclusive, because OnPaint treats the value as a percentage.
                if (value < 0 || value > 100) throw new
                ArgumentException("value must be between 0 and 100");
                opacity = value;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Integer math maps the percentage to an alpha from 0 to 255; the default of 50 gives
            // 50*255/100 = 127.
            using (SolidBrush b = new SolidBrush(Color.FromArgb((opacity * 255) / 100, this.BackColor)))
            {

                e.Graphics.FillRectangle(b, this.ClientRectangle);
            }

            base.OnPaint(e);
        }
    }
}

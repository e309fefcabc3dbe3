/*
 * Draws the bitmap held in Tag, stretched to 100 by 400 to match the control's designed size.
 * CloseUI disposes that bitmap and clears Tag, so a caller must not use the bitmap afterward.
 */
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using System.Drawing;

namespace PelmeDor.Common.TMMM.GUI
{
    public partial class MemoryPartPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        public MemoryPartPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
        }

        public void CloseUI()
        {
            var bitmap = Tag as Bitmap;
            if (bitmap != null)
            {
                bitmap.Dispose();
                Tag = null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bitmap = Tag as Bitmap;
            // Without a bitmap only the base painting runs.
            if (bitmap == null)
                return;

            var g = e.Graphics;
            var destRect = new Rectangle(0, 0, 100, 400);
            g.DrawImage(bitmap, destRect);
        }
    }
}

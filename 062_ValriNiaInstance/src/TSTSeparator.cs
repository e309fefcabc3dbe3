/*
 * A toolbar separator that implements ITTSI as "TSTSeparator", with no parent and order number 1;
 * its component container holds nothing and exists only to be disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance
{
    public class TSTSeparator : ToolStripSeparator, ITTSI
    {
        public string TParentName
        {
            get
            {
                return null;
            }
        }

        public string TName
        {
            get
            {
                return "TSTSeparator";

            }
        }

        public int TOrderNumber
        {
            get
            {
                // Order 1 comes right after RefreshTDDListButton's 0 among the numbers these
                // toolbar items report.
                return 1;
            }
        }

        private IContainer components = null;

        public TSTSeparator()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

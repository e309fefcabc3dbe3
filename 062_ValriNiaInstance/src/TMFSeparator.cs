/*
 * A toolbar separator that implements ITTSI as "TMFSeparator", with no parent and order number 3;
 * its component container holds nothing and exists only to be disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance
{
    public class TMFSeparator : ToolStripSeparator, ITTSI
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
                return "TMFSeparator";

            }
        }

        public int TOrderNumber
        {
            get
            {
                // Its order number 3 falls between TDTSeparator's 2 and TEFSeparator's 4.
                return 3;
            }
        }

        private IContainer components = null;

        public TMFSeparator()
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

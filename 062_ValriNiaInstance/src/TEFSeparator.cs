/*
 * A toolbar separator that implements ITTSI as "TEFSeparator", with no parent and order number 4;
 * its component container holds nothing and exists only to be disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance
{
    public class TEFSeparator : ToolStripSeparator, ITTSI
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
                return "TEFSeparator";

            }
        }

        public int TOrderNumber
        {
            get
            {
                // Order 4 is the highest among the separators InstancePluginImpl registers:
                // TSTSeparator 1, TDTSeparator 2, TMFSeparator 3.
                return 4;
            }
        }

        private IContainer components = null;

        public TEFSeparator()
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

/*
 * A toolbar separator that implements ITTSI as "TDTSeparator", with no parent and order number 2;
 * its component container holds nothing and exists only to be disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance
{
    public class TDTSeparator : ToolStripSeparator, ITTSI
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
                // TDTFilterButton returns this name as its TParentName, so the two strings must
                // stay equal.
                return "TDTSeparator";

            }
        }

        public int TOrderNumber
        {
            get
            {
                return 2;
            }
        }

        private IContainer components = null;

        public TDTSeparator()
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

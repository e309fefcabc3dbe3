/*
 * Hosts a CheckBox in a tool strip. Its CheckedChanged is raised again with the tool strip item,
 * not the check box, as sender, and Checked reads and writes the hosted box directly.
 */
namespace System.Windows.Forms
{
    /// <summary>
    /// Tool strip item holding a check box.
    /// </summary>
    public class ToolStripCheckBox : ToolStripControlHost
    {
        public ToolStripCheckBox()
            : base(new CheckBox())
        {
            ((CheckBox)Control).CheckedChanged += (sender, e) => CheckedChanged?.Invoke(this, e);
        }

        public bool Checked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }

        public event EventHandler CheckedChanged;
    }
}

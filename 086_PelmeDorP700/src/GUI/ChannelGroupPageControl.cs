using Mimevan.Tools.UI.Local;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Page shown for a channel group hub (local IO, CI710 slave): lists the hub's channel groups;
    /// a double-click opens the group's own node.
    /// </summary>
    [AppUI(Name = "ChannelGroupPageControl", Type = typeof(ChannelGroupPageControl))]
    public class ChannelGroupPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private ListBox groupList;

        public ChannelGroupPageControl()
        {
            groupList = new ListBox { Dock = DockStyle.Fill, FormattingEnabled = true };
            groupList.DoubleClick += (s, e) => (groupList.SelectedItem as TRTreeNode)?.OnDoubleClick();
            groupList.Format += (s, e) => e.Value = ((TreeNode)e.ListItem).Text;
            Controls.Add(groupList);
            Dock = DockStyle.Fill;
        }

        public void RenderUI()
        {
            groupList.Items.Clear();
            if (Tag is TreeNode hub)
            {
                foreach (TreeNode node in hub.Nodes)
                {
                    groupList.Items.Add(node);
                }
            }
        }

        public void CloseUI()
        {
            groupList.Items.Clear();
            Tag = null;
        }
    }
}

/*
 * Hosts a tree of nodes on the left of a split panel and a single content control on the right.
 * The designer wires the tree's expand, collapse, click and double-click events to handlers that
 * act only on nodes of type TRTreeNode. For folder nodes, expanding and collapsing swap the image
 * keys. Left clicks and double clicks are passed on to the node, and a right click asks the node
 * to prepare its context menu. The menu reached that way is remembered in NodeCMS and closed on
 * the control's next Paint, while ShowControl swaps what the right-hand panel shows.
 */
namespace PelmeDor
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public partial class BaseTRExplorer : UserControl
    {
        /// <summary>
        /// Context menu of the node last right-clicked; treeView_NodeMouseClick sets it and
        /// BaseTRExplorer_Paint closes and clears it.
        /// </summary>
        [Browsable(false)]
        private ContextMenuStrip NodeCMS;
        public BaseTRExplorer()
        {
            InitializeComponent();
        }

        public virtual void ShowControl(Control control)
        {
            // A null control empties the panel, so callers can clear the view by passing null.
            if (control == null)
            {
                contentPanel.SuspendLayout();
                contentPanel.Controls.Clear();
                contentPanel.ResumeLayout(true);
            }
            else
            {
                // Showing the control that is already on the panel does nothing, so it is not
                // cleared and re-added.
                if (!contentPanel.Controls.Contains(control))
                {
                    // Layout is suspended around the clear-and-add so the panel performs a single
                    // layout pass on ResumeLayout(true).
                    contentPanel.SuspendLayout();
                    contentPanel.Controls.Clear();
                    control.Dock = DockStyle.Fill;
                    control.Top = 0;
                    control.Left = 0;
                    contentPanel.Controls.Add(control);
                    contentPanel.ResumeLayout(true);
                }
            }
        }

        private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            TRTreeNode Node = e.Node as TRTreeNode;
            if (Node != null)
            {
                // Only folder nodes change icons, and both image keys are set so the icon is the
                // same whether or not the node is selected.
                if (Node.IsFolder)
                {
                    this.treeView.BeginUpdate();
                    Node.SelectedImageKey = Node.ExpandImageKey;
                    Node.ImageKey = Node.ExpandImageKey;
                    this.treeView.EndUpdate();
                }
            }
        }

        private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            TRTreeNode Node = e.Node as TRTreeNode;
            if (Node != null)
            {
                if (Node.IsFolder)
                {
                    this.treeView.BeginUpdate();
                    Node.SelectedImageKey = Node.CollapseImageKey;
                    Node.ImageKey = Node.CollapseImageKey;
                    this.treeView.EndUpdate();
                }
            }
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TRTreeNode Node = e.Node as TRTreeNode;
                if (Node != null)
                {
                    // BeforeShowCMS runs before the strip is read, so the node can adjust its menu
                    // first.
                    Node.BeforeShowCMS();
                    this.NodeCMS = Node.ContextMenuStrip;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                TRTreeNode Node = e.Node as TRTreeNode;
                if (Node != null)
                {
                    Node.OnClick();
                }
            }
        }

        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TRTreeNode Node = e.Node as TRTreeNode;
                if (Node != null)
                {
                    Node.OnDoubleClick();
                }
            }
        }

        private void BaseTRExplorer_Paint(object sender, PaintEventArgs e)
        {
            if (NodeCMS != null)
            {
                NodeCMS.Close();
                NodeCMS = null;
            }
        }
    }
}

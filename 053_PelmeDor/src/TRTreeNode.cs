/*
 * TreeNode with a folder flag, expanded and collapsed image keys, and empty virtual hooks for
 * subclasses to override.
 */
using System.Windows.Forms;

namespace PelmeDor
{
    public class TRTreeNode : TreeNode
    {
        public bool IsFolder;

        public string ExpandImageKey;

        public string CollapseImageKey;

        public virtual void OnClick() { }

        public virtual void OnDoubleClick() { }

        public virtual void BeforeShowCMS() { }
    }
}

using Mimevan.Tools.UI.Local;
using PelmeDor.Common.GUI;

namespace PelmeDor.P700.MBS
{
    /// <summary>
    /// The P700 CPU's MBS node: the common MBS node (Tag is the CPU's JSON, its Id the MBS's parent),
    /// registered under the name the P700 CPU node asks for.
    /// </summary>
    [AppUI(Name = "P700MBSTreeNode", Type = typeof(P700MBSTreeNode))]
    public class P700MBSTreeNode : MBSTreeNode
    {
    }
}

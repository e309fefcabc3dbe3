/*
 * Leaf node for a device group. RenderUI sets the caption to the Name of the JSON token held in
 * Tag, and CloseUI only drops that token because the node never gets children.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    public class GSDDeviceGroupTreeNode : TreeNode, IAppUI
    {
        public GSDDeviceGroupTreeNode() : base()
        {
            this.Name = "GSDDeviceGroupNode";
            this.ImageKey = "GSDDeviceGroup";
            this.Text = "GSD Device Group";
        }
        public void RenderUI()
        {
            // A missing or non-JToken Tag keeps the "GSD Device Group" caption.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? device_group_name = tagToken.Value<string>("Name");
            this.Text = device_group_name;
        }

        public void CloseUI()
        {
            this.Tag = null;
        }

    }
}

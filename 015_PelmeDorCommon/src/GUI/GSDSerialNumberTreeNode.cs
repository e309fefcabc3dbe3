/*
 * Serial-number node that groups device groups. It takes its caption from SerialNumber, not Name,
 * and adds a rendered GSDDeviceGroupTreeNode for each DeviceGroupList entry. CloseUI closes those
 * children, clears them and drops the token.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDSerialNumberTreeNode : TreeNode, IAppUI
    {
        public GSDSerialNumberTreeNode() : base()
        {
            this.Text = "Serial Number";
            this.Name = "GSDSerialNumberNode";
            this.ImageKey = "GSDSerialNumber";
        }


        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string ? serial_name = tagToken.Value<string>("SerialNumber");
            // A null or empty SerialNumber stops rendering: the caption stays "Serial Number" and
            // device groups are not added, even if the token lists some.
            if (string.IsNullOrEmpty(serial_name)) return;
            this.Text = serial_name;

            JArray? device_group_list_array = tagToken["DeviceGroupList"] as JArray;
            // Without a non-empty DeviceGroupList the node keeps its caption but has no children.
            if (device_group_list_array == null) return;
            if (device_group_list_array.Count < 1) return;

            foreach (JToken part in device_group_list_array)
            {
                var device_group_node = new GSDDeviceGroupTreeNode();
                device_group_node.Tag = part;

                device_group_node.RenderUI();

                this.Nodes.Add(device_group_node);
            }
        }

        public void CloseUI()
        {
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                // Device group children only clear their Tag, so this loop finishes the whole
                // teardown below this node.
                foreach (TreeNode node in this.Nodes)
                {
                    if (node is IAppUI)
                    {
                        IAppUI? ui = node as IAppUI;
                        if (ui != null)
                            ui.CloseUI();
                    }
                }
                this.Nodes.Clear();
            }
            this.Tag = null;
        }

    }
}

/*
 * Builds a product family node from the JSON token in Tag. Device groups are placed either
 * directly under the product or grouped under serial-number nodes, depending on each
 * SerialNumberList entry's Count. After these, one GSDCategoryATreeNode is added for each
 * CategoryList entry. Every child is rendered before it is added, and CloseUI releases the whole
 * subtree.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDProductFamilyTreeNode : TreeNode, IAppUI
    {
        public GSDProductFamilyTreeNode() : base()
        {
            this.Text = "Product Family";
            this.Name = "GSDProductFamilyNode";
            this.ImageKey = "GSDProductFamily";
        }
        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            // A null or non-JToken Tag keeps the "Product Family" caption and adds no children.
            if (tagToken == null)
                return;

            string? product_name = tagToken.Value<string>("Name");
            this.Text = product_name;

            JArray? serial_number_list_array = tagToken["SerialNumberList"] as JArray;

            if (serial_number_list_array != null && serial_number_list_array.Count >= 1)
            {
                foreach (JToken part in serial_number_list_array)
                {
                    // Count decides the layout. Below 1, the entry is skipped. Above 1, for
                    // example 3, one GSDSerialNumberTreeNode is added, and it holds the device
                    // groups itself. Exactly 1 adds no serial node; the entry's device groups are
                    // attached directly to this product node.
                    int serial_number_count = part.Value<int>("Count");

                    if (serial_number_count < 1) continue;
                    else if (serial_number_count > 1)
                    {
                        var number_node = new GSDSerialNumberTreeNode();
                        number_node.Tag = part;

                        number_node.RenderUI();

                        this.Nodes.Add(number_node);
                    }
                    else
                    {
                        // In the single-serial case a missing or empty DeviceGroupList moves on to
                        // the next entry and does not end rendering, so categories are still
                        // added.
                        JArray? device_group_list_array = part["DeviceGroupList"] as JArray;
                        if (device_group_list_array == null) continue;
                        if (device_group_list_array.Count < 1) continue;

                        foreach (JToken ds_part in device_group_list_array)
                        {
                            var device_group_node = new GSDDeviceGroupTreeNode();
                            device_group_node.Tag = ds_part;

                            device_group_node.RenderUI();

                            this.Nodes.Add(device_group_node);
                        }
                    }
                }
            }

            // Categories always follow the serial-number and device-group children. A missing or
            // empty CategoryList only ends rendering after those children are already in place.
            JArray? category_list_array = tagToken["CategoryList"] as JArray;
            if (category_list_array == null) return;
            if (category_list_array.Count < 1) return;

            foreach (JToken part in category_list_array)
            {
                var category_node = new GSDCategoryATreeNode();
                category_node.Tag = part;

                category_node.RenderUI();

                this.Nodes.Add(category_node);
            }
        }

        public void CloseUI()
        {
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                // Each child is closed before Clear so serial, device group and category subtrees
                // all drop their tokens.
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

/*
 * Top of the product tree built from a JSON token: a vendor node captioned with Name. Each
 * MainFamilyList entry becomes a rendered GSDMainFamilyTreeNode, which in turn builds product
 * families and their children, so one RenderUI call here fills the whole vendor subtree. CloseUI
 * tears it down recursively.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDVendorTreeNode : TreeNode, IAppUI
    {

        public GSDVendorTreeNode() : base()
        {
            this.Text = "Vendor";
            this.Name = "GSDVendorNode";
            this.ImageKey = "GSDVendor";
        }
        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            // A null or non-JToken Tag leaves the "Vendor" placeholder and an empty node.
            if (tagToken == null)
                return;

            string? vendor_name = tagToken.Value<string>("Name");
            this.Text = vendor_name;

            JArray? family_array = tagToken["MainFamilyList"] as JArray;
            // A missing or empty MainFamilyList still leaves the vendor caption set.
            if (family_array == null) return;
            if (family_array.Count < 1) return;

            foreach (JToken part in family_array)
            {
                var familyNode = new GSDMainFamilyTreeNode();
                familyNode.Tag = part;

                familyNode.RenderUI();

                // Nodes are only appended; call CloseUI before rendering again so families are not
                // duplicated.
                this.Nodes.Add(familyNode);
            }

        }


        public void CloseUI()
        {
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                // Each family is closed before Clear so every descendant's token is released.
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

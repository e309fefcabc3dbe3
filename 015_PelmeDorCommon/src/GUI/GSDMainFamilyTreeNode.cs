/*
 * Builds a main family node and its product families from the JSON token in Tag. The caption comes
 * from Name. Each ProductFamilyList entry becomes a GSDProductFamilyTreeNode that is rendered, and
 * so builds its own subtree, before it is added. CloseUI closes those children recursively and
 * drops the token.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDMainFamilyTreeNode : TreeNode, IAppUI
    {
        public GSDMainFamilyTreeNode() : base()
        {
            this.Text = "Main Family";
            this.Name = "GSDMainFamilyNode";
            this.ImageKey = "GSDMainFamily";
        }


        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            // If Tag is null or not a JToken, rendering stops and the "Main Family" placeholder
            // stays.
            if (tagToken == null)
                return;

            string? main_family_name = tagToken.Value<string>("Name");
            this.Text = main_family_name;

            JArray? production_array = tagToken["ProductFamilyList"] as JArray;
            // A missing or empty ProductFamilyList leaves the node as a leaf that still shows its
            // Name.
            if (production_array == null) return;
            if (production_array.Count < 1) return;

            foreach (JToken part in production_array)
            {
                GSDProductFamilyTreeNode productNode = new GSDProductFamilyTreeNode();
                productNode.Tag = part;

                productNode.RenderUI();

                // Children are only appended, so call CloseUI before rendering again or product
                // family nodes will repeat.
                this.Nodes.Add(productNode);
            }
        }

        public void CloseUI()
        {
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                // Closing children first lets each one release its whole subtree before this
                // level's collection is cleared.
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

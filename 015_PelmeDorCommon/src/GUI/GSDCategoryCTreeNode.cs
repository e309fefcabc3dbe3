/*
 * Builds one category level of the tree from the JSON token in Tag. The node takes its caption
 * from Name, then appends a rendered GSDSubModuleTreeNode for each SubModuleList entry, followed
 * by a GSDSubCategoryCTreeNode for each SubCategoryList entry. CloseUI later tears that subtree
 * down and drops the token.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDCategoryCTreeNode: TreeNode, IAppUI
    {
        public GSDCategoryCTreeNode(): base()
        {
            // Text is only a placeholder until RenderUI replaces it; ImageKey picks the icon from
            // the owning TreeView's ImageList.
            this.Name = "GSDCategoryCTreeNode";
            this.Text = "GSD Category C";
            this.ImageKey = "GSDCategoryC";
        }
        public void RenderUI()
        {
            // If Tag is null or not a JToken, the node keeps its constructor caption and gets no
            // children.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? category_name = tagToken.Value<string>("Name");
            this.Text = category_name;

            JArray? sub_modules = tagToken["SubModuleList"] as JArray;
            if (sub_modules != null && sub_modules.Count >= 1)
            {
                // Each child gets its token before RenderUI so it builds its own subtree before it
                // is attached. RenderUI only appends, so rendering twice without CloseUI
                // duplicates children.
                foreach (JToken module in sub_modules)
                {
                    var moduleTreeNode = new GSDSubModuleTreeNode();
                    moduleTreeNode.Tag = module;

                    moduleTreeNode.RenderUI();

                    this.Nodes.Add(moduleTreeNode);
                }
            }

            JArray? sub_categories = tagToken["SubCategoryList"] as JArray;
            if (sub_categories != null && sub_categories.Count >= 1)
            {
                foreach (JToken sub_category in sub_categories)
                {
                    var sub_category_node = new GSDSubCategoryCTreeNode();
                    sub_category_node.Tag = sub_category;

                    sub_category_node.RenderUI();

                    this.Nodes.Add(sub_category_node);
                }
            }

        }

        public void CloseUI()
        {
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                // Children are closed before Clear so every descendant releases its token, not
                // only this level.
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

/*
 * Builds the category B branch from JSON tokens kept in each node's Tag. GSDCategoryBTreeNode
 * appends a GSDModuleTreeNode for each ModuleList entry and then a GSDSubCategoryBTreeNode for
 * each SubCategoryList entry. A sub-category holds only modules, and a module is a leaf that shows
 * its Name. Each parent sets a child's Tag, renders it and then adds it, so rendering the top node
 * fills the whole branch. CloseUI reverses this: children are closed, the collection is cleared,
 * and the token is released.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDCategoryBTreeNode: TreeNode, IAppUI
    {
        /// <summary>
        /// These values show until RenderUI finds a token; ImageKey selects the icon from the
        /// TreeView's ImageList.
        /// </summary>
        public GSDCategoryBTreeNode(): base()
        {
            this.Name = "GSDCategoryBTreeNode";
            this.Text = "GSD Category B";
            this.ImageKey = "GSDCategoryB";
        }
        public void RenderUI()
        {
            // If Tag is null or not a JToken, nothing changes: no caption update and no children.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? category_name = tagToken.Value<string>("Name");
            this.Text = category_name;

            // Modules are added before sub-categories, so under a category with three modules and
            // one sub-category the sub-category is the fourth child.
            JArray? modules = tagToken["ModuleList"] as JArray;
            if (modules != null && modules.Count >= 1)
            {
                foreach(JToken module in modules)
                {
                    // The child must have its Tag before RenderUI, since RenderUI reads only Tag.
                    var moduleTreeNode = new GSDModuleTreeNode();
                    moduleTreeNode.Tag = module;

                    moduleTreeNode.RenderUI();

                    this.Nodes.Add(moduleTreeNode);
                }
            }

            // Sub-category nodes read only ModuleList, so nesting stops at this level.
            JArray? sub_categories = tagToken["SubCategoryList"] as JArray;
            if (sub_categories != null && sub_categories.Count >= 1)
            {
                foreach (JToken sub_category in sub_categories)
                {
                    var sub_category_node = new GSDSubCategoryBTreeNode();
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
                // Closing every IAppUI child before Clear releases the tokens held anywhere in the
                // branch.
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

    public class GSDSubCategoryBTreeNode : TreeNode, IAppUI
    {
        /// <summary>
        /// The placeholder caption stays if no token is attached when RenderUI runs.
        /// </summary>
        public GSDSubCategoryBTreeNode() : base()
        {
            this.Name = "GSDSubCategoryBTreeNode";
            this.Text = "GSD Sub Category B";
            this.ImageKey = "GSDSubCategoryB";
        }
        public void RenderUI()
        {
            // Without a JToken in Tag the sub-category shows its placeholder caption and has no
            // children.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? category_name = tagToken.Value<string>("Name");
            this.Text = category_name;

            // Any SubCategoryList in this token is not read, so sub-categories never contain
            // further sub-categories.
            JArray? modules = tagToken["ModuleList"] as JArray;
            if (modules != null && modules.Count >= 1)
            {
                foreach (JToken module in modules)
                {
                    var moduleTreeNode = new GSDModuleTreeNode();
                    moduleTreeNode.Tag = module;

                    moduleTreeNode.RenderUI();

                    this.Nodes.Add(moduleTreeNode);
                }
            }
        }

        public void CloseUI()
        {
            // Same teardown as the parent category: close children, clear, then drop the token.
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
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

    public class GSDModuleTreeNode : TreeNode, IAppUI
    {
        /// <summary>
        /// Leaf node; its caption becomes the module's Name once a token is rendered.
        /// </summary>
        public GSDModuleTreeNode() : base()
        {
            this.Name = "GSDModuleTreeNode";
            this.Text = "GSD Module";
            this.ImageKey = "GSDModule";
        }

        public void RenderUI()
        {
            // With no JToken in Tag the "GSD Module" caption remains.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? categoryName = tagToken.Value<string>("Name");
            this.Text = categoryName;
        }

        public void CloseUI()
        {
            // A module has no children, so releasing the token is all the cleanup needed.
            this.Tag = null;
        }

    }
}

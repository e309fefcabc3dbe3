/*
 * Builds the category D branch from JSON tokens held in each node's Tag. GSDCategoryDTreeNode
 * lists port submodules first and then sub-categories. GSDSubCategoryDTreeNode lists only port
 * submodules. GSDPortSubModuleTreeNode is a leaf that shows a Name. Each parent creates a child,
 * sets the child's Tag, calls the child's RenderUI and then adds it, so one RenderUI call on the
 * top node renders the whole branch. CloseUI walks back down the same way.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    public class GSDCategoryDTreeNode: TreeNode, IAppUI
    {
        /// <summary>
        /// The caption and icon key set here stay visible if RenderUI finds no usable token.
        /// </summary>
        public GSDCategoryDTreeNode(): base()
        {
            this.Name = "GSDCategoryDTreeNode";
            this.Text = "GSD Category D";
            this.ImageKey = "GSDCategoryD";
        }
        public void RenderUI()
        {
            // A null or non-JToken Tag ends rendering, leaving the placeholder caption and an
            // empty node.
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? category_name = tagToken.Value<string>("Name");
            this.Text = category_name;

            // Port submodules are added before sub-categories, so they always appear first under
            // the category. Example: two port entries and one sub-category give children in the
            // order port, port, sub-category.
            JArray? port_sub_modules = tagToken["PortSubModuleList"] as JArray;
            if (port_sub_modules != null && port_sub_modules.Count >= 1)
            {
                foreach(JToken port_sub_module in port_sub_modules)
                {

                    var port_sub_module_node = new GSDPortSubModuleTreeNode();
                    port_sub_module_node.Tag = port_sub_module;

                    port_sub_module_node.RenderUI();

                    this.Nodes.Add(port_sub_module_node);
                }
            }

            JArray? sub_categories = tagToken["SubCategoryList"] as JArray;
            if (sub_categories != null && sub_categories.Count >= 1)
            {
                foreach (JToken sub_category in sub_categories)
                {
                    // Sub-categories go only one level deeper: the sub-category node reads
                    // PortSubModuleList and never looks for a further SubCategoryList.
                    GSDSubCategoryDTreeNode sub_category_node = new GSDSubCategoryDTreeNode();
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
                // Each child is closed before Clear so nested tokens are released through the
                // whole subtree. Nodes that do not implement IAppUI are simply removed.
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
    public class GSDSubCategoryDTreeNode : TreeNode, IAppUI
    {
        /// <summary>
        /// The placeholder text is replaced by the token's Name once RenderUI runs.
        /// </summary>
        public GSDSubCategoryDTreeNode() : base()
        {
            this.Name = "GSDSubCategoryDTreeNode";
            this.Text = "GSD Sub Category D";
            this.ImageKey = "GSDSubCategoryD";
        }
        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? categoryName = tagToken.Value<string>("Name");
            this.Text = categoryName;

            // Only PortSubModuleList is read here; any SubCategoryList in this token is ignored.
            JArray? port_sub_modules = tagToken["PortSubModuleList"] as JArray;
            if (port_sub_modules != null && port_sub_modules.Count >= 1)
            {
                foreach (JToken port_sub_module in port_sub_modules)
                {

                    var port_sub_module_node = new GSDPortSubModuleTreeNode();
                    port_sub_module_node.Tag = port_sub_module;

                    port_sub_module_node.RenderUI();

                    this.Nodes.Add(port_sub_module_node);
                }
            }
        }

        public void CloseUI()
        {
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

    public class GSDPortSubModuleTreeNode : TreeNode, IAppUI
    {
        /// <summary>
        /// This is a leaf node: it never adds children, so its CloseUI only needs to drop the
        /// token.
        /// </summary>
        public GSDPortSubModuleTreeNode() : base()
        {
            this.Name = "GSDPortSubModuleTreeNode";
            this.Text = "GSD Port Sub Module";
            this.ImageKey = "GSDPortSubModule";
        }
        public void RenderUI()
        {
            JToken? tagToken = this.Tag as JToken;
            if (tagToken == null)
                return;

            string? category_name = tagToken.Value<string>("Name");
            this.Text = category_name;
        }

        public void CloseUI()
        {
            // With no child nodes, clearing Tag is the whole teardown.
            this.Tag = null;
        }
    }
}

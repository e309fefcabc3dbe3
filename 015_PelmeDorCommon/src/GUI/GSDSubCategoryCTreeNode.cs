/*
 * Builds one tree level from a JSON category token placed in Tag. RenderUI sets the node text from
 * the token's Name and adds one GSDSubModuleTreeNode child for each SubModuleList entry, rendering
 * each child from its own token. CloseUI closes every child that implements IAppUI, clears the
 * children and drops the token.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    public class GSDSubCategoryCTreeNode : TreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        public void RenderUI()
        {
            JToken categoryJToken = Tag as JToken;

            if (categoryJToken == null)
            {
                return;
            }

            string categoryName = categoryJToken.Value<string>("Name");

            Text = categoryName;

            // A SubModuleList that is missing or is not an array yields null here, so the node
            // keeps its name and gets no children.
            JArray moduleJArray = categoryJToken["SubModuleList"] as JArray;

            if (moduleJArray == null)
            {
                return;
            }

            if (moduleJArray.Count < 1)
            {
                return;
            }

            foreach (JToken moduleJToken in moduleJArray)
            {
                GSDSubModuleTreeNode moduleTreeNode = new GSDSubModuleTreeNode();

                // The token is assigned before RenderUI is called because the child reads it from
                // Tag.
                moduleTreeNode.Tag = moduleJToken;
                moduleTreeNode.RenderUI();

                Nodes.Add(moduleTreeNode);
            }
        }

        public void CloseUI()
        {
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode subNode in Nodes)
                    {
                        if (!(subNode is IAppUI))
                        {
                            continue;
                        }

                        IAppUI ui = subNode as IAppUI;

                        ui?.CloseUI();
                    }

                    Nodes.Clear();
                }
            }

            Tag = null;
        }

        public GSDSubCategoryCTreeNode()
        {
            Name = "GSDSubCategoryCTreeNode";

            // This placeholder text stays only until RenderUI replaces it with the category name.
            Text = "GSD Sub Category C";
            ImageKey = "GSDSubCategoryC";
        }
    }
}

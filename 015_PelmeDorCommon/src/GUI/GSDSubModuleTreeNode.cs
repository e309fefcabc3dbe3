/*
 * Leaf tree node that shows the Name of the JSON module token held in Tag once RenderUI runs; it
 * keeps its default text when Tag is not a JToken, and CloseUI only releases the token.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    public class GSDSubModuleTreeNode : TreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        public void RenderUI()
        {
            JToken moduleJToken = Tag as JToken;

            if (moduleJToken == null)
            {
                return;
            }

            string moduleName = moduleJToken.Value<string>("Name");

            Text = moduleName;
        }

        public void CloseUI()
        {
            Tag = null;
        }

        public GSDSubModuleTreeNode()
        {
            Name = "GSDSubModuleTreeNode";

            Text = "GSD Sub Module";
            ImageKey = "GSDSubModule";
        }
    }
}

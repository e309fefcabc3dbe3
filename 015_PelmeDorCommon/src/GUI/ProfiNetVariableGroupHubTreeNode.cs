/*
 * Tree node for one PROFINET hub whose children are that hub's variable groups. RenderUI fetches
 * the group list by the hub Id in Tag and builds one ProfiNetVariableGroupTreeNode per entry, each
 * given its group JSON and rendered before it is added. Clicking the node shows
 * ProfiNetVariableGroupListBrowsePageControl in the explorer with the hub's own JSON. CloseUI
 * closes the child nodes and the page control, then drops the injected references.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "ProfiNetVariableGroupHubTreeNode", Type = typeof(ProfiNetVariableGroupHubTreeNode))]
    [Obsolete]
    public class ProfiNetVariableGroupHubTreeNode : TRTreeNode, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;
        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("ProfiNetVariableGroupListBrowsePageControl")]
        public ProfiNetVariableGroupListBrowsePageControl PageControl = null;

        /// <summary>
        /// Set while RenderUI or OnClick runs; OnClick returns at once while it is true.
        /// </summary>
        private bool ShieldEvent = false;

        public ProfiNetVariableGroupHubTreeNode()
        {
            Name = "ProfiNetVariableGroupHubTreeNode";
            Text = "IO";
            IsFolder = false;
            ExpandImageKey = "ProfiNetVariableGroupHub";
            CollapseImageKey = "ProfiNetVariableGroupHub";
            ImageKey = "ProfiNetVariableGroupHub";
            SelectedImageKey = "ProfiNetVariableGroupHub";
        }

        #region --IAppUI
        public void RenderUI()
        {
            ShieldEvent = true;            

            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            string hubId = tmpJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET变量分组");
            JArray groupJArray = null;
            // groupJArray is only set if Success runs within Request() with a JArray; otherwise,
            // and for an empty list, no children are added and the node is not expanded.
            ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroupList", hubId)
                .Success((Object groupListObject) => {
                    log.Debug("业务模块成功获取PROFINET变量分组");
                    groupJArray = groupListObject as JArray;
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET变量分组");
                })
                .Request();

            if (groupJArray == null)
            {
                goto Out2;
            }

            if (groupJArray.Count < 1)
            {
                goto Out2;
            }

            foreach (JToken groupJToken in groupJArray)
            {
                // Each child is obtained from AppSession and gets its Tag before RenderUI, which
                // reads the group's TabName from that Tag to set its caption.
                ProfiNetVariableGroupTreeNode tmpProfiNetVariableGroupTreeNode
                    = AppSession.GetAppBean("ProfiNetVariableGroupTreeNode").GetValue<ProfiNetVariableGroupTreeNode>();

                tmpProfiNetVariableGroupTreeNode.Tag = groupJToken;
                tmpProfiNetVariableGroupTreeNode.RenderUI();

                Nodes.Add(tmpProfiNetVariableGroupTreeNode);
            }
            Expand();

            Out2:

            Out1:

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    // Only children implementing IAppUI are closed; Clear runs after the loop so
                    // every child is closed before it is removed.
                    foreach (TreeNode node in Nodes)
                    {
                        if (node is IAppUI)
                        {
                            IAppUI tmpAppUI = node as IAppUI;
                            tmpAppUI?.CloseUI();
                        }
                    }

                    Nodes.Clear();
                }
            }

            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            ServerClient = null;
            AppSession = null;
        }
        #endregion  

        #region --TreeNodeEventHandler
        public override void OnClick()
        {
            if (ShieldEvent == true)
            {
                return;
            }

            ShieldEvent = true;            

            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            BaseTRExplorer tmpTRExplorer
                = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            
            // The page control is given the hub JSON from Tag as it stands, without a new request.
            PageControl.Tag = tmpJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            tmpTRExplorer.ShowControl(PageControl);

            Out1:

            ShieldEvent = false;
        }

        #endregion  
    }
}

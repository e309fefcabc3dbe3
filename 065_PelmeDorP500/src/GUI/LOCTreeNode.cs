/*
 * Represents one channel controller in the explorer tree. RenderUI labels the node with the
 * controller's name from the JToken in Tag. It then adds one child per channel group fetched from
 * the database module, choosing a DI510 node or a default node by each group's ModuleType. A click
 * loads the browse page with the same Tag and shows it in the explorer. The delete menu item asks
 * for confirmation, sends the delete on a worker thread, and then has the parent hub node reload
 * its list on the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.GUI
{
    
    [AppUI(Name = "LOCTreeNode", Type = typeof(LOCTreeNode))]
    public class LOCTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// This one page control field is reused on every click, so OnClick overwrites its Tag and
        /// contents each time.
        /// </summary>
        [AppResource("LOCBrowsePageControl")]
        public LOCBrowsePageControl PageControl;

        public void RenderUI()
        {
            if (Tag is JToken locObject)
            {
                string locId = locObject.Value<string>("Id");
                string locName = locObject.Value<string>("Name");
                Text = locName;
                // 调用数据库模块获取通道分组列表
                {
                    log.Debug("调用数据库模块获取通道分组列表");
                    JArray moduleJArray = null;
                    this.ServerClient.CreateRequest("/Channel/GetGroupList", locId)
                        .Success((moduleListObject) =>
                        {
                            log.Debug("数据库模块成功获取通道分组列表");
                            moduleJArray = moduleListObject as JArray;
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取通道分组列表");
                        }).Request();
                    // A null result from an error, or an empty list, leaves the node with no group
                    // children.
                    if (moduleJArray != null && moduleJArray.Count > 0)
                    {
                        // 遍历通道分组列表
                        foreach (JToken moduleObject in moduleJArray)
                        {
                            string moduleType = moduleObject.Value<string>("ModuleType");
                            // This is an exact string comparison against the DI510 constant. Any
                            // other ModuleType, including a missing one read as null, falls
                            // through to the default group node.
                            if (moduleType == ChannelGroupModuleTypeEnum.DI510)
                            {
                                // Each child is obtained from the app session by bean name, given
                                // the group JToken as its Tag and rendered before it is added to
                                // Nodes.
                                DI510ChannelGroupTreeNode node = this.AppSession.GetAppBean("DI510ChannelGroupTreeNode").GetValue<DI510ChannelGroupTreeNode>();
                                node.Tag = moduleObject;
                                node.RenderUI();
                                Nodes.Add(node);
                            }
                            else
                            {
                                DefaultChannelGroupTreeNode node = this.AppSession.GetAppBean("DefaultChannelGroupTreeNode").GetValue<DefaultChannelGroupTreeNode>();
                                node.Tag = moduleObject;
                                node.RenderUI();
                                Nodes.Add(node);
                            }
                        }
                    }
                }
            }
        }

        public void CloseUI()
        {
            ServerClient = null;            
            AppSession = null;
            GUIStack = null;
        }

        public override void OnClick()
        {
            if (Tag is JToken tag)
            {
                PageControl.Tag = tag;
                PageControl.RenderUI();
                // The explorer is looked up on each click. If the session returns null, the page
                // is still rendered but not shown.
                BaseTRExplorer TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (TRExplorer!=null)
                {
                    TRExplorer.ShowControl(PageControl);
                }
            }
        }

        public LOCTreeNode()
        {
            Name = "LOCNode";
            IsFolder = false;
            this.ImageKey = "LOC";
            this.SelectedImageKey = "LOC";
            this.ExpandImageKey = "LOC";
            this.CollapseImageKey = "LOC";
            // The menu text is translated once, when the node is built.
            string deleteText = LanguageHelper.Translate("${P500.Channel.GUI.Button.Delete}");
            // 创建上下文菜单
            ContextMenuStrip = new ContextMenuStrip();            
            ToolStripMenuItem delteMenuItem = new ToolStripMenuItem();
            delteMenuItem.Text = deleteText;
            delteMenuItem.Click += DeleteLOCButton_Click;
            ContextMenuStrip.Items.Add(delteMenuItem);
        }

        private void DeleteLOCButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除通道控制器的按钮的点击事件...");
            if (Tag is JToken tag)
            {
                // 询问框
                string name = tag.Value<string>("Name");
                string messageText = string.Format(LanguageHelper.Translate("${P500.Channel.GUI.Delete}"), name);
                string messageCaption = LanguageHelper.Translate("${P500.MessageType.Warning}");
                DialogResult result = MessageBox.Show(messageText, messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                {
                    log.Debug("取消删除通道控制器");
                    return;
                }
                string locId = tag.Value<string>("Id");
                // The Id and the parent are read here on the UI thread, before the worker starts.
                // This way the worker never reads this node's tree state itself.
                TreeNode parentNode = this.Parent;
                log.Debug("调用异步任务模块删除通道控制器");
                // The delete request runs off the UI thread, and nothing waits for this thread to
                // finish.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    ServerClient.CreateRequest("/Actuator/LOC/DeleteLOC", locId)
                    .Success((_) =>
                    {
                        log.Debug("异步任务模块成功删除通道控制器");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "异步任务模块未能成功删除通道控制器");
                    })
                    .Request();
                    // The refresh goes through Invoke because tree nodes belong to the UI thread.
                    // It runs whether the delete succeeded or failed.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        if (parentNode != null)
                        {
                            if (parentNode is ILOCHubTreeNode hubTreeNode)
                            {
                                TreeView treeView = parentNode.TreeView;
                                // BeginUpdate and EndUpdate bracket the reload so the tree
                                // repaints once. The null-conditional calls skip them when the
                                // parent is not attached to a TreeView.
                                treeView?.BeginUpdate();
                                hubTreeNode.RefreshLOCList();
                                treeView?.EndUpdate();
                            }
                        }
                    }));
                });
                thread.Start();
            }
            // This is logged right after the worker starts, or when Tag is not a JToken. In the
            // first case the delete has not finished yet.
            log.Debug("事件完成");
        }
    }
    
}

/*
 * Shows a local channel controller as a tree node whose children are its channel group (extension
 * module) nodes. The node's Tag holds the controller's JSON, and its Id keys every server request.
 * FlushModuleList rebuilds the children from /ChannelGroupView/GetGroupList and enables or
 * disables the Add IO item against a limit of 15 modules. Clicking the node points the shared
 * ChannelGroupPageControl at it. Add IO reopens an add dialog until it is declined or the limit is
 * reached, and auto-config asks a remote module for the list on a background thread, then
 * refreshes on the UI thread.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelmeDor.P700;
using Mimevan.Tools.App.Local;
using TorvoLin;
using System.Threading;
using System.Windows.Forms.VisualStyles;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "LOCTreeNode", Type = typeof(LOCTreeNode))]
    public class LOCTreeNode : ChannelGroupHubTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Kept as a field, unlike the auto-config item, because FlushModuleList enables or
        /// disables it according to the module count.
        /// </summary>
        private ToolStripMenuItem AddModuleButton;

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// One page control is injected by name, and OnClick retargets it to this node through its
        /// Tag.
        /// </summary>
        [AppResource("ChannelGroupPageControl")]
        public ChannelGroupPageControl PageControl;

        [AppResource("GUIStack")] public IGUIStack GUIStack;

        /// <summary>
        /// Does nothing until Tag holds the controller's JSON. After the children are built, the
        /// node is collapsed.
        /// </summary>
        public void RenderUI()
        {
            if (Tag is JToken info)
            {
                FlushModuleList();
                Collapse();
            }
        }

        /// <summary>
        /// Drops the injected references and closes the page control. The node cannot be clicked or
        /// refreshed after this.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;

            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
        }

        public override void OnClick()
        {
            // Tag is set before RenderUI so the page renders this node's data.
            PageControl.Tag = this;
            PageControl.RenderUI();
            // The page is shown only if the session resolves the TRExplorer bean to a
            // BaseTRExplorer.
            BaseTRExplorer left = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (left != null)
            {
                left.ShowControl(PageControl);
            }
        }

        public LOCTreeNode()
        {
            string name = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.LOC.LocalIO}");

            string moduleAdd = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AutoConfig}");
            string moduleAdd1 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AddIO}");

            // Both menu items use the same Add image. Their labels are translated at construction
            // time.
            ContextMenuStrip = new ContextMenuStrip();

            var autoConfigButton = new ToolStripMenuItem();
            autoConfigButton.Text = moduleAdd;
            autoConfigButton.Image = P700ChannelResource.Add;
            autoConfigButton.Click += AutoConfigButton_Click;

            AddModuleButton = new ToolStripMenuItem();
            AddModuleButton.Text = moduleAdd1;
            AddModuleButton.Image = P700ChannelResource.Add;
            AddModuleButton.Click += AddModuleButton_Click;

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { autoConfigButton, AddModuleButton });

            Text = name;
        }
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void LoadIOC(string param)
        {
            log.Debug("加载本地通道控制器...");
            

            log.Debug("加载完成");
        }

        /// <summary>
        /// Children are cleared first, so a failed request leaves the node empty. If Tag is not
        /// JSON, the Add IO item is left as it was.
        /// </summary>
        public override void FlushModuleList()
        {
            log.Debug("刷新扩展模块列表...");
            Nodes.Clear();
            if (Tag is JToken tag)
            {
                string locId = tag.Value<string>("Id");
                log.Debug("调用数据库模块获取扩展模块列表");
                JArray moduleJArray = null;
                // moduleJArray is read right after Request(), so this code needs the Success
                // callback to have run before Request() returns. On error it stays null and Add IO
                // is enabled.
                ServerClient.CreateRequest("/ChannelGroupView/GetGroupList", locId).Success(moduleListObject =>
                {
                    log.Debug("数据库模块成功获取扩展模块列表");
                    moduleJArray = moduleListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取扩展模块列表");
                }).Request();
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    foreach (var moduleJToken in moduleJArray)
                    {
                       // Each module gets a ChannelGroupTreeNode from the session, with the
                       // module's JSON as its Tag, rendered before it is added.
                       ChannelGroupTreeNode channelGroupTreeNode = AppSession.GetAppBean("ChannelGroupTreeNode").GetValue<ChannelGroupTreeNode>();
                        channelGroupTreeNode.Tag = moduleJToken;
                        channelGroupTreeNode.RenderUI();
                        Nodes.Add(channelGroupTreeNode);
                    }

                    // At 15 or more modules Add IO is disabled, so 15 listed modules turn it off
                    // and 14 keep it on.
                    if (moduleJArray.Count >= 15)
                    {
                        AddModuleButton.Enabled = false;
                    }
                    else
                    {
                        AddModuleButton.Enabled = true;
                    }
                }
                else
                {
                    AddModuleButton.Enabled = true;
                }
            }

            log.Debug("刷新完成");
        }

        private void AddModuleButton_Click(object sender, EventArgs e)
        {
            if (Tag is JToken tag)
            {
                AddChannelGroupPageForm addModulePageForm = AppSession.GetAppBean("AddChannelGroupPageForm").GetValue<AddChannelGroupPageForm>();
                addModulePageForm.Tag = tag;

                // The dialog reopens after each Yes so several modules can be added in a row. Any
                // other result ends the loop.
                while (addModulePageForm.ShowDialog(GUIStack.Peek()) == DialogResult.Yes)
                {
                    // BeginUpdate and EndUpdate suspend repainting while the children are rebuilt.
                    TreeView.BeginUpdate();
                    FlushModuleList();
                    Expand();
                    TreeView.EndUpdate();
                    // Re-shows the page control so it reflects the newly added module.
                    OnClick();
                    // Stops reopening once the refreshed node holds 15 children, matching the
                    // limit in FlushModuleList.
                    if (Nodes.Count >= 15)
                    {
                        break;
                    }
                }
            }
        }

        private void AutoConfigButton_Click(object sender, EventArgs e)
        {
            log.Debug("自动组态...");
            if (Tag is JToken tag)
            {
                string locId = tag.Value<string>("Id");
                log.Debug("获取当前的的扩展模块列表");
                JArray moduleJArray = null;
                // This uses /ChannelGroup/GetGroupList, not the view endpoint used by
                // FlushModuleList. Its error callback throws instead of logging.
                ServerClient.CreateRequest("/ChannelGroup/GetGroupList", locId).Success((moduleListObject) =>
                {
                    moduleJArray = moduleListObject as JArray;
                }).Error(ex =>
                {
                    throw new Exception("无法获取扩展模块列表", ex);
                }).Request();
                // The sheet check runs only when modules already exist. With none, configuration
                // goes straight to the remote call.
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    bool isAllSheetClose = false;
                    // 业务模块检测关闭所有sheet页
                    log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                    ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null).Success(result =>
                    {
                        isAllSheetClose = (bool)result;
                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                    }).Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    }).Request();
                    // A true result aborts before any remote configuration. A failed check leaves
                    // the flag false, so configuration proceeds.
                    if (isAllSheetClose)
                    {
                        System.Windows.Forms.MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后重试自动组态操作");
                        return;
                    }
                }
                // The remote request runs off the UI thread so the interface stays responsive. The
                // refresh afterwards must be marshalled back.
                new Thread(() =>
                {
                    // 调用远程组态模块
                    log.Debug("调用远程任务模块获取扩展模块列表");
                    JToken ioJObject = new JObject();
                    ioJObject["LOCId"] = locId;
                    ioJObject["LOCType"] = "2";
                    ServerClient.CreateRequest("/Remote/LOC/GetModuleList", ioJObject).Success(_ =>
                    {
                        log.Debug("远程任务模块成功获取扩展模块列表");
                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取扩展模块列表");
                    }).Request();
                    // WinForms controls may only be touched on the thread that created them, so
                    // the tree refresh is invoked through the root GUI.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        TreeView.BeginUpdate();
                        FlushModuleList();
                        Expand();
                        TreeView.EndUpdate();
                    }));
                }).Start();
            }
            // This is logged as soon as the thread starts, not when the remote configuration
            // finishes.
            log.Debug("组态完成");
        }
    }
}

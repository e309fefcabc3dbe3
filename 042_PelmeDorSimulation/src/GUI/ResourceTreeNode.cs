/*
 * Shows a tree node for the simulator resource. Its context menu has one Add entry with a sub-item
 * per configured simulator, and its single child, when present, is the stored simulator. RenderUI
 * builds the menu from the /Config/GetSimulatorList reply and then calls RefreshSimulator, which
 * rebuilds the child from /Simulator/Get and enables Add only when nothing is stored. Clicking a
 * sub-item opens AddTSPageForm modally and refreshes afterwards. CloseUI drops the injected
 * references, so neither RenderUI nor RefreshSimulator can run after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Simulation.GUI {
    /// <summary>
    /// 模拟器列表界面
    /// </summary>
    [AppUIAttribute(Name = "ResourceTreeNode", Type = typeof(ResourceTreeNode))]
    public class ResourceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// App对象会话
        /// </summary>
        [AppResourceAttribute]
        public IAppSession AppSession;

        /// <summary>
        /// 事件总线客户端
        /// </summary>
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言辅助器
        /// </summary>
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUi堆栈
        /// </summary>
        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 添加按钮
        /// </summary>
        private ToolStripMenuItem AddButton;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 渲染
        /// </summary>
        public void RenderUI() {
            string name = LanguageHelper.Translate("${Simulator.GUI.Resource.Name}");
            string addText = LanguageHelper.Translate("${Simulator.Button.Add}");
            base.Text = name;

            //菜单项
            this.ContextMenuStrip = new ContextMenuStrip();
            // AddButton must exist before RefreshSimulator runs, because that method sets its
            // Enabled state.
            AddButton = new ToolStripMenuItem();
            AddButton.Text = addText;


            log.Debug("调用配置模块获取模拟器列表");
            JArray jarr = null;
            // jarr is read as soon as Request() returns, so only a JArray given to the success
            // callback by then adds sub-items. On error, or with a non-array result, the Add entry
            // has no sub-items.
            ServerClient.CreateRequest("/Config/GetSimulatorList", null).Success((object result) => {
                log.Debug("配置模块成功获取模拟器列表");
                jarr = result as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "配置模块未能成功获取模拟器列表");
            }).Request();
            if (jarr != null && jarr.Count > 0) {
                foreach (JToken item in jarr) {
                    string simulatorName = item.Value<string>("Name");
                    ToolStripMenuItem btn = new ToolStripMenuItem();
                    // The whole JSON entry is kept in Tag so that the click handler can read the
                    // simulator's Name from it again.
                    btn.Tag = item;
                    btn.Text = simulatorName;
                    btn.Click += SimulatorButton_Click;
                    AddButton.DropDownItems.Add(btn);
                }
            }
            this.ContextMenuStrip.Items.Add(AddButton);

            // Runs last so that the child node and the Add state match the stored simulator.
            RefreshSimulator();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void CloseUI() {
            // Once these are cleared, RenderUI and RefreshSimulator would hit null references, so
            // CloseUI has to be the final call on this node.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            //关闭子节点
            if (base.Nodes != null && base.Nodes.Count > 0) {
                if (base.Nodes.Count > 0) {
                    // Each child that implements IAppUICloser is closed before the collection is
                    // cleared, so it can release its own references.
                    foreach (TreeNode item in base.Nodes) {
                        IAppUICloser uiClose = item as IAppUICloser;
                        if (uiClose != null) {
                            uiClose.CloseUI();
                        }
                    }
                    base.Nodes.Clear();
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ResourceTreeNode() {
            IsFolder = false;
            ExpandImageKey = "Simulator";
            CollapseImageKey = "Simulator";
            ImageKey = "Simulator";
            SelectedImageKey = "Simulator";
            Text = "Simulator Resource";
        }

        /// <summary>
        /// 刷新仿真器列表
        /// </summary>
        public void RefreshSimulator() {
            log.Debug("刷新模拟器...");
            //1、清除当前加载的所有UI晓通知组件的关联
            if (base.Nodes != null && base.Nodes.Count > 0) {
                if (base.Nodes.Count > 0) {
                    // Existing children are closed and removed first, so repeated refreshes never
                    // leave more than one simulator node.
                    foreach (TreeNode item in base.Nodes) {
                        IAppUICloser uiClose = item as IAppUICloser;
                        if (uiClose != null) {
                            uiClose.CloseUI();
                        }
                    }
                    base.Nodes.Clear();
                }
            }
            //TreeSpace窗口变化
            TSExplorer tsExp = AppSession.GetAppBean("TSExplorer").GetValue<TSExplorer>();
            tsExp.ShowControl(null);

            log.Debug("调用数据库模块获取模拟器");
            JToken jobject = null;
            // As in RenderUI, jobject is read right after Request(). A failed request or a reply
            // that is not a JToken leaves it null, and the node then has no children.
            ServerClient.CreateRequest("/Simulator/Get", null).Success((object result) => {
                log.Debug("数据库模块成功获取模拟器");
                jobject = result as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取模拟器");
            }).Request();
            {
                // Only one stored simulator is shown. When one exists, Add is disabled. When none
                // exists, for example after a delete, Add becomes enabled again.
                if (jobject != null) {
                    TSTreeNode treeNode = AppSession.GetAppBean("TSTreeNode").GetValue<TSTreeNode>();
                    treeNode.Tag = jobject;
                    treeNode.RenderUI();
                    base.Nodes.Add(treeNode);
                    base.Expand();
                    //禁用可添加
                    AddButton.Enabled = false;
                } else {
                    //可添加
                    AddButton.Enabled = true;
                }
            }
            log.Debug("刷新完成");
        }

        /// <summary>
        /// 模拟器按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SimulatorButton_Click(object sender, EventArgs e) {
            log.Debug("模拟器按钮点击事件...");
            //屏蔽事件
            if (!ShieldEvent) {
                ShieldEvent = true;
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if (item != null) {
                    JToken simulatorObj = item.Tag as JToken;
                    if (simulatorObj != null) {
                        string simulatorName = simulatorObj.Value<string>("Name");
                        string processorType = simulatorObj.Value<string>("ProcessorType");
                        // The form gets a new object whose Category is the chosen simulator's
                        // configured name, so clicking "Sim-A" gives {"Category":"Sim-A"}. The
                        // configuration module's GetSimulatorByName is keyed by this name.
                        JToken parm = new JObject();
                        parm["Category"] = simulatorName;
                        AddTSPageForm form = AppSession.GetAppBean("AddTSPageForm").GetValue<AddTSPageForm>();
                        form.Tag = parm;
                        // ShowDialog blocks until the form closes, so the RefreshSimulator call
                        // below sees whatever was stored meanwhile.
                        form.ShowDialog(GUIStack.Peek());
                        //刷新
                        RefreshSimulator();
                    }
                }
                //解除屏蔽
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}

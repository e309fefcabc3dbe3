/*
 * A tree node for one simulator, whose Tag holds that simulator's JToken. RenderUI captions the
 * node as Name[Category] and attaches a context menu with edit and delete items. Double-click and
 * the edit item open EditTSPageForm and then refresh the caption, while delete sends the
 * simulator's Id to /Actuator/DeleteSimulator and asks the parent ResourceTreeNode to reload its
 * simulators. A single click shows the current TR instance's explorer through TSExplorer. Services
 * arrive through the public fields and CloseUI clears them, so rendering and the handlers must
 * happen before CloseUI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Simulation.GUI {
    [AppUI(Name = "TSTreeNode", Type = typeof(TSTreeNode))]
    public class TSTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// Shared by the double-click, edit and delete paths; it stays set while ShowDialog, which
        /// pumps messages, is open, so a second event arriving meanwhile is ignored.
        /// </summary>
        private bool ShieldEvent;

        public void RenderUI() {
            JToken pageJToken = this.Tag as JToken;
            if (pageJToken != null) {
                string editText = this.LanguageHelper.Translate("${Simulator.Button.Edit}");
                string deleteText = this.LanguageHelper.Translate("${Simulator.Button.Delete}");
                string name = pageJToken.Value<string>("Name");
                string category = pageJToken.Value<string>("Category");
                // Example: Name "PLC1" and Category "Line2" give "PLC1[Line2]"; if both values are
                // missing the caption is just "[]", because StringBuilder treats null as empty.
                StringBuilder sb = new StringBuilder(name);
                sb.Append("[");
                sb.Append(category);
                sb.Append("]");
                name = sb.ToString();
                this.Text = name;
                // A new menu is built on each RenderUI call, and the handlers are wired to that
                // menu's items only.
                this.ContextMenuStrip = new ContextMenuStrip();
                ToolStripMenuItem editMenuItem = new ToolStripMenuItem();
                editMenuItem.Text = editText;
                editMenuItem.Click += EditButton_Click;
                ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem();
                deleteMenuItem.Text = deleteText;
                deleteMenuItem.Click += DeleteButton_Click;
                this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editMenuItem, deleteMenuItem });
            }
        }

        public void CloseUI() {
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        public override void OnClick() {
            // control stays null when Tag is not a JToken or no TR instance is current, and that
            // null is still passed to ShowControl.
            Control control = null;
            JToken pageJToken = this.Tag as JToken;
            if (pageJToken != null) {
                // The explorer shown belongs to whichever TR instance the manager reports as
                // current, not to anything held by this node.
                ITRManager TRManager = this.AppSession.GetAppBean("TRManager").GetValue<ITRManager>();
                ITRInstance selectTR = TRManager.Current;
                if (selectTR != null) {
                    control = selectTR.GetExplorer();
                }
            }
            TSExplorer tsExplorer = this.AppSession.GetAppBean("TSExplorer").GetValue<TSExplorer>();
            tsExplorer.ShowControl(control);
        }

        public override void OnDoubleClick() {
            if (!this.ShieldEvent) {
                this.ShieldEvent = true;
                this.ShowEditPage();
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Defaults used until RenderUI replaces Text with the simulator caption; all image keys
        /// are equal, so the icon does not change on expand or selection.
        /// </summary>
        public TSTreeNode() {
            this.IsFolder = false;
            this.ExpandImageKey = "Simulator";
            this.CollapseImageKey = "Simulator";
            this.ImageKey = "Simulator";
            this.SelectedImageKey = "Simulator";
            this.Text = "Simulator";
        }

        private void ShowEditPage() {
            JToken pageJToken = this.Tag as JToken;
            if (pageJToken != null) {
                EditTSPageForm page = this.AppSession.GetAppBean("EditTSPageForm").GetValue<EditTSPageForm>();
                page.Tag = pageJToken;
                // ShowDialog blocks until the edit form closes; its owner is whatever window is on
                // top of the GUI stack.
                page.ShowDialog(this.GUIStack.Peek());
                log.Debug("调用数据库模块获取模拟器");
                pageJToken = null;
                // The caption is refreshed from /Simulator/Get, called without arguments;
                // pageJToken was reset just before, so a failed request leaves the old caption in
                // place instead of reapplying the old data.
                this.ServerClient.CreateRequest("/Simulator/Get")
                .Success(delegate (object sObject) {
                    log.Debug("数据库模块成功获取模拟器");
                    pageJToken = sObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取模拟器");
                })
                .Request();
                if (pageJToken != null) {
                    string name = pageJToken.Value<string>("Name");
                    string category = pageJToken.Value<string>("Category");
                    StringBuilder sb = new StringBuilder(name);
                    sb.Append("[");
                    sb.Append(category);
                    sb.Append("]");
                    name = sb.ToString();
                    this.Text = name;
                }
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e) {
            log.Debug("删除按钮点击事件...");
            if (!ShieldEvent) {
                this.ShieldEvent = true;
                JToken pageJToken = this.Tag as JToken;
                if (pageJToken != null) {
                    // Only the Id string is sent, not the whole JToken.
                    string simulatorId = pageJToken.Value<string>("Id");
                    log.Debug("调用异步任务模块删除模拟器");
                    this.ServerClient.CreateRequest("/Actuator/DeleteSimulator", simulatorId)
                    .Success(delegate (object _) {
                        log.Debug("异步任务模块成功删除模拟器");
                    })
                    .Error(delegate (Exception ex) {
                        log.Error(ex, "异步任务模块未能成功删除模拟器");
                    })
                    .Request();
                    // The parent refresh runs whether the delete succeeded or failed; a parent of
                    // any type other than ResourceTreeNode is left alone.
                    TreeNode treeNode = this.Parent;
                    if (treeNode != null) {
                        ResourceTreeNode resourceNode = treeNode as ResourceTreeNode;
                        if (resourceNode != null) {
                            resourceNode.RefreshSimulator();
                        }
                    }
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        private void EditButton_Click(object sender, EventArgs e) {
            log.Debug("编辑按钮点击事件...");
            if (!ShieldEvent) {
                this.ShieldEvent = true;
                this.ShowEditPage();
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}

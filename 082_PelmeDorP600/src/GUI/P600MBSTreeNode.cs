/*
 * Shows one MBS record as a tree node and gives it a context menu to enable or disable the record,
 * edit it and open its variable list. Initialization builds the menu, and RenderUI uses that menu,
 * so Initialization has to run first. RenderUI takes the Id from the JToken in Tag, loads the MBS
 * record from the event server and puts it back into Tag. It also sets the menu from the record's
 * Enable flag. A click shows the variable browse page in the explorer, a double click or Edit
 * opens the update dialog, and Variables opens the variable list dialog. All handlers share the
 * Tag record and the ShieldEvent flag, which drops a second call while one handler is still
 * running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// P600MBS树节点
    /// </summary>
    [AppUI(Name = "P600MBSTreeNode", Type = typeof(P600MBSTreeNode))]
    public class P600MBSTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        /// <summary>
        /// 记錄器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用对话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 事件客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言翻译器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 变量列表浏览页面控件
        /// </summary>
        [AppResource("MBSVariableListBrowsePageControl")]
        public MBSVariableListBrowsePageControl PageControl;

        /// <summary>
        /// 启用按钮
        /// </summary>
        ToolStripMenuItem EnableButton;

        /// <summary>
        /// 编辑按钮
        /// </summary>
        ToolStripMenuItem EditButton;

        /// <summary>
        /// 变量按钮
        /// </summary>
        ToolStripMenuItem VariableButton;

        /// <summary>
        /// 启用文本
        /// </summary>
        string EnableText;

        /// <summary>
        /// 禁用文本
        /// </summary>
        string DisableText;

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        bool ShieldEvent;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialization()
        {
            // Both captions are kept in fields because the enable item swaps between them, in
            // RenderUI and again after each successful toggle.
            EnableText = LanguageHelper.Translate("${MBS.GUI.Button.Enable}");
            DisableText = LanguageHelper.Translate("${MBS.GUI.Button.Disable}");

            var editText = LanguageHelper.Translate("${P600.GUI.Button.Edit}");
            var variableText = LanguageHelper.Translate("${P600.GUI.Button.Variables}");

            this.ContextMenuStrip = new ContextMenuStrip();            
            
            EditButton = new ToolStripMenuItem();
            EditButton.Text = editText;
            EditButton.Click += EditButton_Click;

            VariableButton = new ToolStripMenuItem();
            VariableButton.Text = variableText;
            VariableButton.Click += VariableButton_Click;

            EnableButton = new ToolStripMenuItem();
            EnableButton.Text = EnableText;
            EnableButton.Click += EnableButton_Click;

            // The menu order is enable first, then edit, then variables.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { EnableButton, EditButton, VariableButton });
        }

        /// <summary>
        /// 渲染事件
        /// </summary>
        public void RenderUI()
        {
            // Before rendering, Tag holds only a JToken with an Id. After a successful render it
            // holds the full MBS record that every handler below reads.
            var nodeJToken = this.Tag as JToken;
            if (nodeJToken == null)
            {
                return;
            }

            // Tag is cleared before the lookup. If the lookup fails, the node keeps no record, and
            // every handler that tests Tag for a JToken then does nothing.
            this.Tag = null;

            var mbsId = nodeJToken.Value<string>("Id");

            // 查询MBS
            log.Debug("调用数据库模块获取MBS");
            JToken mbsJToken = null;
            // The node's Id is sent as the argument. The Success callback writes into the local
            // variable, which is only read after Request() returns.
            ServerClient.CreateRequest("/MBS/GetMBSByParentId", mbsId).
                Success((mbsObject) =>
                {
                    log.Debug("数据库模块成功获取MBS");
                    mbsJToken = mbsObject as JToken;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取MBS");
                }).
                Request();

            // The record stays null when the Error callback runs or when the response is not a
            // JToken.
            if (mbsJToken == null)
            {
                log.Error("无法获取MBS");
                return;
            }

            this.Tag = mbsJToken;
            // Enable true sets the caption to the disable text and turns on Edit and Variables.
            // Enable false sets the enable caption and turns both items off.
            var enable = mbsJToken.Value<Boolean>("Enable");
            if (enable)
            {
                // 使能
                EnableButton.Text = DisableText;
                EditButton.Enabled = true;
                VariableButton.Enabled = true;
            }
            else
            {
                // 禁能
                EnableButton.Text = EnableText;
                EditButton.Enabled = false;
                VariableButton.Enabled = false;
            }
        }

        /// <summary>
        /// 释放控件UI
        /// </summary>
        public void CloseUI()
        {
            // 释放
            if (PageControl != null)
            {
                // The shared browse page is closed here before its reference is dropped.
                PageControl.CloseUI();
                PageControl = null;
            }

            // After CloseUI these resources are null, so the handlers that use ServerClient,
            // GUIStack or AppSession can no longer run.
            GUIStack = null;
            LanguageHelper = null;
            AppSession = null;
            ServerClient = null;
        }

        /// <summary>
        /// 当点击时被触发
        /// </summary>
        public override void OnClick()
        {
            // A single click goes to the browse page, and a double click goes to the edit dialog.
            ShowBrowseVariableList();
        }

        /// <summary>
        /// 当双击时被触发
        /// </summary>
        public override void OnDoubleClick()
        {
            ShowEditMBS();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public P600MBSTreeNode()
        {
            // All four image keys use "MBS", so the icon stays the same whether the node is
            // selected, expanded or collapsed.
            this.IsFolder = false;
            this.ExpandImageKey = "MBS";
            this.CollapseImageKey = "MBS";
            this.ImageKey = "MBS";
            this.SelectedImageKey = "MBS";
            this.Text = "MBS";
        }

        /// <summary>
        /// 显示编辑MBS
        /// </summary>
        private void ShowEditMBS()
        {
            // While ShieldEvent is set, a second call returns at once. Each early return below
            // clears the flag again so later clicks still work.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var mbsJToken = this.Tag as JToken;
                if (mbsJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                // A disabled record is not editable. This check matches the Edit menu item being
                // turned off for it.
                var enable = mbsJToken.Value<Boolean>("Enable");
                if (!enable)
                {
                    ShieldEvent = false;
                    return;
                }

                var id = mbsJToken.Value<string>("Id");

                // 查询MBS
                mbsJToken = null;
                log.Debug("调用数据库模块获取P600MBS");
                // A separate view record is fetched by the Id. That fetched record, not the node's
                // Tag, is what the dialog receives.
                ServerClient.CreateRequest("/P600/View/MBS/GetMBS", id).
                    Success((mbsObject) =>
                    {
                        log.Debug("数据库模块成功获取P600MBS");
                        mbsJToken = mbsObject as JToken;
                    }).
                    Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取P600MBS");
                    }).
                    Request();

                // 更新参数
                var updatePageForm = AppSession.GetAppBean("P600MBSUpdatePageForm").GetValue<P600MBSUpdatePageForm>();
                // The node's own Tag is not changed by the edit path.
                updatePageForm.Tag = mbsJToken;

                // 启动对话框
                updatePageForm.ShowDialog(GUIStack.Peek());

                // The flag is only cleared after ShowDialog returns, that is, after the modal
                // dialog has been closed.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 显示浏览变量列表
        /// </summary>
        private void ShowBrowseVariableList()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // With no record in Tag, the click does nothing at all.
                var mbsJToken = this.Tag as JToken;
                if (mbsJToken != null)
                {
                    var enable = mbsJToken.Value<Boolean>("Enable");
                    if (enable)
                    {
                        // The one shared PageControl gets this node's record and is rendered again
                        // before each showing, so it always reflects the node last clicked.
                        this.PageControl.Tag = mbsJToken;
                        this.PageControl.RenderUI();

                        // 展示界面
                        var explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                        if (explorer != null)
                        {
                            explorer.ShowControl(PageControl);
                        }
                    }
                    else
                    {
                        // 展示界面
                        var explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                        if (explorer != null)
                        {
                            // For a disabled record, null is passed to ShowControl instead of the
                            // page.
                            explorer.ShowControl(null);
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 显示编辑变量列表
        /// </summary>
        private void ShowEditVariableList()
        {
            if (!ShieldEvent)
            {
                // No Enable check is made here. On the menu path, the Variables item is already
                // turned off for a disabled record.
                ShieldEvent = true;

                var mbsJToken = this.Tag as JToken;
                if (mbsJToken != null)
                {
                    // 启动对话框
                    var e = AppSession.GetAppBean("MBSVariableListBrowsePageForm").GetValue<MBSVariableListBrowsePageForm>();
                    // The dialog receives the node's Tag record itself, owned by the window on top
                    // of the GUI stack.
                    e.Tag = mbsJToken;
                    e.ShowDialog(this.GUIStack.Peek());
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 编辑按钮点击事件
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            log.Debug("MBS编辑按钮点击事件...");

            // This does the same work as a double click on the node.
            ShowEditMBS();

            log.Debug("事件完成");
        }

        /// <summary>
        /// 变量按钮点击事件
        /// </summary>
        private void VariableButton_Click(object sender, EventArgs e)
        {
            log.Debug("MBS变量按钮点击事件...");

            ShowEditVariableList();

            log.Debug("事件完成");
        }

        /// <summary>
        /// 启用按钮点击事件
        /// </summary>
        private void EnableButton_Click(object sender, System.EventArgs e)
        {
            log.Debug("MBS启用禁用按钮点击事件...");

            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // The current state is read from the Tag record. The toggle sends the opposite
                // request, so Enable true leads to "/Actuator/MBS/Disable".
                var mbsJToken = this.Tag as JToken;
                if (mbsJToken != null)
                {
                    var mbsId = mbsJToken.Value<string>("Id");

                    var enable = mbsJToken.Value<Boolean>("Enable");

                    // 切换状态
                    if (enable)
                    {
                        // The request runs on a new thread, so the click handler returns without
                        // waiting for it.
                        new Thread(() => 
                        { 
                            // 调用禁用MBS
                            log.Debug("调用异步任务模块禁用MBS配置");
                            bool disabled = false;
                            ServerClient.CreateRequest("/Actuator/MBS/Disable", mbsId).
                                Success((_) =>
                                {
                                    log.Debug("异步任务模块成功禁用MBS配置");
                                    disabled = true;
                                }).
                                Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功禁用MBS配置");
                                }).
                                Request();

                            // On failure nothing on screen changes, and the Tag record keeps its
                            // old Enable value.
                            if (!disabled) return;

                            // 刷新界面
                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                // This runs on the UI thread through the root GUI's Invoke,
                                // because the menu items and the explorer must be touched from
                                // that thread.
                                EnableButton.Text = EnableText;
                                EditButton.Enabled = false;
                                VariableButton.Enabled = false;

                                // The shared Tag record is updated in place, so later clicks see
                                // the new state without fetching again. ShowBrowseVariableList
                                // then reads false and clears the explorer.
                                mbsJToken["Enable"] = false;
                                ShowBrowseVariableList();
                            }));
                        }).
                        Start();
                    }
                    else
                    {
                        new Thread(() =>
                        {
                            // 调用启用MBS
                            log.Debug("调用异步任务模块启用MBS配置");
                            bool enabled = false;
                            ServerClient.CreateRequest("/Actuator/MBS/Enable", mbsId).
                                Success((_) =>
                                {
                                    log.Debug("异步任务模块成功启用MBS配置");                               
                                    enabled = true;
                                }).
                                Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功启用MBS配置");
                                }).
                                Request();

                            // When the enable request fails, the thread returns and the record
                            // stays disabled.
                            if (!enabled) return;

                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                EnableButton.Text = DisableText;
                                EditButton.Enabled = true;
                                VariableButton.Enabled = true;

                                // With Enable now true, ShowBrowseVariableList renders and shows
                                // the page for this record.
                                mbsJToken["Enable"] = true;
                                ShowBrowseVariableList();
                            }));
                        }).
                        Start();
                    }
                }

                // The flag is cleared right after the thread starts, so it guards only the
                // synchronous part of the handler and not the request or the refresh.
                ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}

/*
 * Shows one MBS record as a tree node whose context menu enables or disables it, edits it and
 * lists its variables. RenderUI takes a seed JToken from Tag and fetches the record by the seed's
 * Id through the event server client. It replaces Tag with that record and sets the menu from its
 * Enable flag. Every later handler reads the record back from Tag: a click shows the shared
 * variable page in the explorer, a double-click or Edit opens an update dialog, and Variables
 * opens a variable list dialog. Enable/Disable calls the server on a worker thread and applies the
 * result through GUIStack.RootGUI.Invoke. CloseUI releases the injected references.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "MBSTreeNode", Type = typeof(MBSTreeNode))]
    public class MBSTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// One page control instance is shared across clicks; ShowBrowseVariableList overwrites its
        /// Tag and re-renders it each time.
        /// </summary>
        [AppResource("MBSVariableListBrowsePageControl")]
        public MBSVariableListBrowsePageControl PageControl;

        /// <summary>
        /// Its text names the action the next click will take, so it reads "Disable" while the MBS
        /// is enabled.
        /// </summary>
        private ToolStripMenuItem EnableButton;

        private ToolStripMenuItem EditButton;

        private ToolStripMenuItem VariableButton;

        #region 用户界面生命周期 Lifecycle

        public void RenderUI()
        {
            JToken mbsJToken;
            JToken nodeJToken = this.Tag as JToken;

            // With no seed token the node is left as the constructor built it.
            if (nodeJToken == null) return;

            // Tag is cleared before the fetch, so on failure Tag stays null and every handler that
            // checks Tag does nothing.
            this.Tag = null;

            // The seed's Id goes to the GetMBSByParentId route, and the returned token, not the
            // seed, becomes the node's data.
            String mbsId = nodeJToken.Value<String>("Id");

            log.Debug("调用数据库模块获取MBS");
            mbsJToken = null;

            // The null check below reads mbsJToken once Request returns, so a result counts only
            // if the Success callback ran during Request.
            this.ServerClient.CreateRequest("/MBS/GetMBSByParentId", mbsId)
                .Success(delegate (Object mbsObject)
                {
                    log.Debug("数据库模块成功获取MBS");
                    mbsJToken = mbsObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取MBS");
                })
            .Request();

            if (mbsJToken == null)
            {
                log.Error("无法获取MBS");
                return;
            }

            this.Tag = mbsJToken;

            String enableLabel = this.LanguageHelper.Translate("${MBS.GUI.Button.Enable}");
            String disableLabel = this.LanguageHelper.Translate("${MBS.GUI.Button.Disable}");

            // Example: Enable true gives the button the Disable label with Edit and Variables on;
            // false gives the Enable label with both greyed out. This matches what
            // EnableButton_Click sets after a toggle.
            bool enable = mbsJToken.Value<bool>("Enable");

            if (enable)
            {
                this.EnableButton.Text = disableLabel;
                this.EditButton.Enabled = true;
                this.VariableButton.Enabled = true;
            }
            else
            {
                this.EnableButton.Text = enableLabel;
                this.EditButton.Enabled = false;
                this.VariableButton.Enabled = false;
            }
        }

        public void CloseUI()
        {
            // The null check lets CloseUI run more than once without calling CloseUI on a released
            // control.
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }

            // After this the handlers that use these fields have nothing to call, so CloseUI must
            // be the node's last call.
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        #endregion

        #region 用户界面事件 Events

        public override void OnClick()
        {
            this.ShowBrowseVariableList();
        }

        public override void OnDoubleClick()
        {
            this.ShowEditConfig();
        }

        #endregion

        public MBSTreeNode()
        {
            // Injected fields can only be filled after construction, so the constructor takes its
            // labels from TATKConfiguration.LanguageHelper.
            String enableLabel = TATKConfiguration.LanguageHelper.Translate("${MBS.GUI.Button.Enable}");
            String editLabel = TATKConfiguration.LanguageHelper.Translate("${MBS.GUI.Button.Edit}");
            String variableLabel = TATKConfiguration.LanguageHelper.Translate("${MBS.GUI.Button.Variables}");

            this.IsFolder = false;

            this.ExpandImageKey = "MBS";
            this.CollapseImageKey = "MBS";

            this.ImageKey = "MBS";
            this.SelectedImageKey = "MBS";
            this.Text = "MBS";

            this.ContextMenuStrip = new ContextMenuStrip();
            this.EditButton = new ToolStripMenuItem();
            this.EditButton.Text = editLabel;
            this.EditButton.Click += new EventHandler(this.EditButton_Click);

            this.VariableButton = new ToolStripMenuItem();
            this.VariableButton.Text = variableLabel;
            this.VariableButton.Click += new EventHandler(this.VariableButton_Click);

            this.EnableButton = new ToolStripMenuItem();
            this.EnableButton.Text = enableLabel;
            this.EnableButton.Click += new EventHandler(this.EnableButton_Click);

            // Menu order is Enable, Edit, Variables; RenderUI later corrects the Enable label and
            // the enabled states.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { this.EnableButton, this.EditButton, this.VariableButton });
        }

        #region 窗口事件 Events

        private void ShowEditConfig()
        {
            JToken nodeJToken = this.Tag as JToken;

            if (nodeJToken == null) return;

            bool enable = nodeJToken.Value<bool>("Enable");

            // A disabled MBS cannot be edited, which matches the Edit menu item being greyed out
            // while it is disabled.
            if (!enable) return;

            String mbsId = nodeJToken.Value<String>("Id");

            JToken mbsJToken = null;

            log.Debug("调用数据库模块获取MBS");

            // The update form receives the record freshly fetched from /View/MBS/GetMBS, not the
            // node's cached Tag.
            this.ServerClient.CreateRequest("/View/MBS/GetMBS", mbsId)
                .Success(delegate (Object mbsObject)
                {
                    log.Debug("数据库模块成功获取MBS");
                    mbsJToken = mbsObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取MBS");
                })
            .Request();
            
            IAppBean appBean = this.AppSession.GetAppBean("MBSUpdatePageForm");
            MBSUpdatePageForm form = appBean.GetValue<MBSUpdatePageForm>();
            form.Tag = mbsJToken;
            // GUIStack.Peek supplies the owner window, so the dialog is modal over the topmost
            // GUI.
            form.ShowDialog(this.GUIStack.Peek());
        }

        private void ShowBrowseVariableList()
        {
            JToken mbsJToken = this.Tag as JToken;

            if (mbsJToken != null)
            {
                bool enable = mbsJToken.Value<bool>("Enable");

                if (enable)
                {
                    // Because the page control is shared, it always shows the MBS of the node
                    // clicked last.
                    this.PageControl.Tag = mbsJToken;
                    this.PageControl.RenderUI();

                    BaseTRExplorer explorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();

                    if (explorer != null)
                    {
                        explorer.ShowControl(this.PageControl);
                    }
                }
                else
                {
                    BaseTRExplorer explorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();

                    if (explorer != null)
                    {
                        // For a disabled MBS the explorer is passed null instead of the variable
                        // page.
                        explorer.ShowControl(null);
                    }
                }
            }
        }

        /// <summary>
        /// There is no Enable check here; the Variables item is greyed out while the MBS is
        /// disabled.
        /// </summary>
        private void ShowEditVariableList()
        {
            JToken mbsJToken = this.Tag as JToken;

            if (mbsJToken != null)
            {
                IAppBean appBean = this.AppSession.GetAppBean("MBSVariableListBrowsePageForm");
                MBSVariableListBrowsePageForm form = appBean.GetValue<MBSVariableListBrowsePageForm>();
                form.Tag = mbsJToken;
                form.ShowDialog(this.GUIStack.Peek());
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            log.Debug("MBS编辑按钮点击事件...");
            this.ShowEditConfig();
            log.Debug("事件完成");
        }

        private void VariableButton_Click(object sender, EventArgs e)
        {
            log.Debug("MBS变量按钮点击事件...");
            this.ShowEditVariableList();
            log.Debug("事件完成");
        }

        private void EnableButton_Click(object sender, EventArgs e)
        {
            // Captures the node for the worker and UI delegates below; it is the same object as
            // this.
            MBSTreeNode node = this;

            log.Debug("MBS启用禁用按钮点击事件...");
            // Labels are translated on the UI thread before the worker starts; the worker only
            // assigns them.
            String EnableText = this.LanguageHelper.Translate("${MBS.GUI.Button.Enable}");
            String DisableText = this.LanguageHelper.Translate("${MBS.GUI.Button.Disable}");

            JToken mbsJToken = this.Tag as JToken;

            if (mbsJToken != null)
            {
                string mbsId = mbsJToken.Value<String>("Id");
                // The flag holds the state before the click, so true sends the Disable request and
                // false sends Enable.
                bool enable = mbsJToken.Value<bool>("Enable"); //当前状态是启用的

                if (enable)
                {
                    // The blocking server call runs on a new thread, so the UI thread is not held
                    // while it waits.
                    new System.Threading.Thread(
                        delegate ()
                        {
                            log.Debug("调用异步任务模块禁用MBS配置");

                            bool disabled = false;

                            this.ServerClient.CreateRequest("/Actuator/MBS/Disable", mbsId)
                                .Success(delegate (Object _)
                                {
                                    log.Debug("异步任务模块成功禁用MBS配置");
                                    disabled = true;
                                })
                                .Error(delegate (Exception ex)
                                {
                                    log.Error(ex, "异步任务模块未能成功禁用MBS配置");
                                })
                            .Request();

                            // On failure the token and menu keep their old state, so the next
                            // click retries the same action.
                            if (!disabled) return;

                            // Invoke runs the updates on the thread that owns RootGUI, since menu
                            // items are touched only from the UI thread.
                            this.GUIStack.RootGUI.Invoke((MethodInvoker)delegate ()
                            {
                                node.EnableButton.Text = EnableText;
                                node.EditButton.Enabled = false;
                                node.VariableButton.Enabled = false;
                                // Flipping the flag in the shared token makes the next click
                                // choose the opposite route and keeps ShowEditConfig and
                                // ShowBrowseVariableList consistent.
                                mbsJToken["Enable"] = false;
                            });
                        }
                    ).Start();
                }
                else
                {
                    new System.Threading.Thread(
                        delegate ()
                        {
                            log.Debug("调用异步任务模块启用MBS配置");

                            bool enabled = false;

                            this.ServerClient.CreateRequest("/Actuator/MBS/Enable", mbsId)
                                .Success(delegate (Object _)
                                {
                                    log.Debug("异步任务模块成功启用MBS配置");
                                    enabled = true;
                                })
                                .Error(delegate (Exception ex)
                                {
                                    log.Error(ex, "异步任务模块未能成功启用MBS配置");
                                })
                            .Request();

                            if (!enabled) return;

                            // Same marshalling as the disable branch, with the enabled-state
                            // values.
                            this.GUIStack.RootGUI.Invoke((MethodInvoker)delegate ()
                            {
                                node.EnableButton.Text = DisableText;
                                node.EditButton.Enabled = true;
                                node.VariableButton.Enabled = true;
                                mbsJToken["Enable"] = true;
                            });
                        }
                    ).Start();
                }
            }

            // This line runs right after the thread starts, usually before the server request has
            // finished.
            log.Debug("事件参数");
        }

        #endregion
    }
}

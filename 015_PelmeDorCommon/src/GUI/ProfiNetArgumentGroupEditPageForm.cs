/*
 * Shows a dialog that loads the PROFINET argument groups for the parent item held in Tag and lets
 * the user edit and submit their values. The Load event calls RenderUI, which clears the previous
 * rows and builds a worker thread. The Shown event starts that thread. The thread requests the
 * group list from the server and creates menu-header and argument row controls on the UI thread.
 * It then lays those rows out one per table row, 50 pixels each. The OK button gathers the
 * changeable arguments, sends them in one update request and closes the dialog only if that
 * request succeeds. FormClosing calls CloseUI, which closes the child controls, pops the form from
 * GUIStack and sets the lists to null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// The form implements IAppUI, IAppUIRender and IAppUICloser through RenderUI and CloseUI.
    /// Those two methods are also wired to its own Load and FormClosing events in
    /// InitializeComponent.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetArgumentGroupEditPageForm", Type = typeof(ProfiNetArgumentGroupEditPageForm))]
    public class ProfiNetArgumentGroupEditPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        //记录日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// RenderUI builds the loading thread and stores it here. The Shown handler starts it and
        /// clears this field.
        /// </summary>
        private Thread __Thread;

        /// <summary>
        /// While this is true, okBtn_Click returns at once. It is set during the rebuild, for the
        /// whole background load and while an update is being sent.
        /// </summary>
        private bool ShieldEvent;

        private TableLayoutPanel centerTLP;
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel topPanel;
        private TableLayoutPanel contentTLP;
        private Panel contentPanel;

        private IContainer components = null;

        /// <summary>
        /// Holds the editable argument row controls. okBtn_Click reads its values only from this
        /// list.
        /// </summary>
        private List<IProfiNetArgumentPageControl> ArgumentList = new List<IProfiNetArgumentPageControl>();

        /// <summary>
        /// Holds the menu-header row controls at every nesting level. The level is stored in each
        /// control's Tag.
        /// </summary>
        private List<IProfiNetArgumentPageControl> MenuList = new List<IProfiNetArgumentPageControl>();

        /// <summary>
        /// Holds every row control in display order, whether argument or menu. Each element is also
        /// added to ArgumentList or MenuList, which is why this list is only cleared and never
        /// closed item by item.
        /// </summary>
        private List<IProfiNetArgumentPageControl> ControlList = new List<IProfiNetArgumentPageControl>();

        public ProfiNetArgumentGroupEditPageForm()
        {
            this.InitializeComponent();
            this.__Thread = null;
        }

        public void RenderUI()
        {
            // Blocks the OK button while the existing rows are torn down.
            this.ShieldEvent = true;

            this.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();

            string NoArgumentText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.NoHaveArgument}");

            // Clearing is enough here because every element is also in ArgumentList or MenuList,
            // and the loops below call CloseUI on each of those.
            if (this.ControlList != null)
            {
                if (this.ControlList.Count > 0)
                {
                    this.ControlList.Clear();
                }
            }

            if (this.ArgumentList != null)
            {
                if (this.ArgumentList.Count > 0)
                {
                    foreach (IProfiNetArgumentPageControl funArgumentPageControl in this.ArgumentList)
                    {
                        funArgumentPageControl.CloseUI();
                    }
                    this.ArgumentList.Clear();
                }
            }

            if (this.MenuList != null)
            {
                if (this.MenuList.Count > 0)
                {
                    foreach (IProfiNetArgumentPageControl menuPageControl in this.MenuList)
                    {
                        menuPageControl.CloseUI();
                    }
                    this.MenuList.Clear();
                }
            }

            // Resets the content area to a zero-height table with one percent-sized row, so a
            // failed or empty load shows nothing from the previous render.
            this.contentPanel.Height = 0;
            this.contentTLP.Controls.Clear();
            this.contentTLP.RowCount = 1;
            this.contentTLP.RowStyles.Clear();
            this.contentTLP.RowStyles.Insert(0, new RowStyle(SizeType.Percent, 1));

            // Tag must be a JToken carrying the parent's "Id". If it is anything else, no thread
            // is created and the table stays empty.
            JToken parentJToken = this.Tag as JToken;
            if (parentJToken != null)
            {
                // CloseUI sets these lists to null, so a null list means the form has already been
                // closed. In that case only a warning is logged and nothing is loaded.
                if (this.ArgumentList == null)
                {
                    log.Warn("窗口已被销毁!");
                }
                else if (this.MenuList == null)
                {
                    log.Warn("窗口已被销毁!");
                }
                else if (this.ControlList == null)
                {
                    log.Warn("窗口已被销毁!");
                }
                else
                {
                    // Only built here; the thread is started by the Shown handler once the form is
                    // visible. All control creation inside it goes through RootGUI.Invoke.
                    this.__Thread = new Thread(() =>
                    {
                        this.ShieldEvent = true;

                        TorvoLin.Common.TATK.ITTInstance pTTInstance = new TorvoLin.Common.TATK.TTInstanceImpl();
                        TorvoLin.Common.TATK.ITTUIWorker pTTWorker1 = new TorvoLin.Common.TATK.TTUIWorkerImpl();
                        pTTWorker1.OnCreateUI = (() => new ProfiNetArgumentGroupListLoadTaskPage());
                        pTTInstance.AddObject(pTTWorker1);

                        TorvoLin.Common.TATK.ITTMainWorker pTTWorker2 = new TorvoLin.Common.TATK.TTMainWorkerImpl();
                        pTTInstance.AddObject(pTTWorker2);

                        // Runs the task instance, whose UI worker creates a
                        // ProfiNetArgumentGroupListLoadTaskPage. The finally block below sends it
                        // "Stop" once loading ends.
                        pTTInstance.Run();

                        // If no lock object comes back for the instance, it is shut down and
                        // nothing is requested. The dialog then stays empty.
                        Object taskLock = TorvoLin.Common.TATK.TTLockHelper.GetTaskLock(pTTInstance);
                        if (taskLock == null)
                        {
                            pTTInstance.Shutdown();
                        }
                        else
                        {
                            lock (taskLock)
                            {
                                try
                                {
                                // The parent's Id is the only parameter sent to the group-list
                                // request.
                                String parentId = parentJToken.Value<String>("Id");

                                log.Debug("调用业务模块获取PROFINET参数分组列表");

                                // This stays null unless the Success callback has run and got a
                                // JArray by the time Request() returns. The branch that follows
                                // reads it right after that call.
                                JArray groupJArray = null;
                                this.ServerClient.CreateRequest("/Business/ProfiNet/Argument/GetGroupList", parentId)
                                    .Success((Object groupListObject) =>
                                    {
                                        log.Debug("业务模块成功获取PROFINET参数分组列表");
                                        groupJArray = groupListObject as JArray;
                                    })
                                    .Error((Exception ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功获取PROFINET参数分组列表");
                                    })
                                    .Request();

                                // A failed request or a result that is not an array produces a
                                // single level-1 header row showing the translated no-argument
                                // text.
                                if (groupJArray == null)
                                {
                                    JToken menuJToken = new JObject();
                                    menuJToken["Name"] = NoArgumentText;
                                    menuJToken["Level"] = 1;
                                    // Invoke blocks until the delegate has run on the UI thread.
                                    // This keeps rows added to the lists in the same order as the
                                    // loop that requests them.
                                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(()=> {
                                        ProfiNetMenuPageControl menuPageControl = this.AppSession.GetAppBean("ProfiNetMenuPageControl")
                                            .GetValue<ProfiNetMenuPageControl>();
                                        menuPageControl.Tag = menuJToken;
                                        menuPageControl.RenderUI();

                                        this.MenuList.Add(menuPageControl);
                                        this.ControlList.Add(menuPageControl);
                                    }));
                                }
                                else if (groupJArray.Count < 1)
                                {
                                    JToken menuJToken = new JObject();
                                    menuJToken["Name"] = NoArgumentText;
                                    menuJToken["Level"] = 1;
                                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                    {
                                        ProfiNetMenuPageControl menuPageControl = this.AppSession.GetAppBean("ProfiNetMenuPageControl")
                                            .GetValue<ProfiNetMenuPageControl>();
                                        menuPageControl.Tag = menuJToken;
                                        menuPageControl.RenderUI();

                                        this.MenuList.Add(menuPageControl);
                                        this.ControlList.Add(menuPageControl);
                                    }));
                                }
                                else
                                {
                                    // Each group adds a level-1 header row. That row is followed
                                    // either by its Menu subtree, starting at level 2, or by its
                                    // own visible arguments.
                                    foreach (JToken groupJToken in groupJArray)
                                    {
                                        string groupName = groupJToken.Value<string>("Name");

                                        JToken menuJToken = new JObject();
                                        menuJToken["Name"] = groupName;
                                        menuJToken["Level"] = 1;

                                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            ProfiNetMenuPageControl menuPageControl = this.AppSession.GetAppBean("ProfiNetMenuPageControl")
                                                .GetValue<ProfiNetMenuPageControl>();
                                            menuPageControl.Tag = menuJToken;
                                            menuPageControl.RenderUI();

                                            this.MenuList.Add(menuPageControl);
                                            this.ControlList.Add(menuPageControl);
                                        }));

                                        // When a group has a "Menu" token, only that subtree is
                                        // rendered and the group's own ArgumentList is ignored.
                                        JToken menuJToken2 = groupJToken["Menu"];
                                        if (menuJToken2 == null)
                                        {
                                            JArray argumentJArray = groupJToken["ArgumentList"] as JArray;
                                            if (argumentJArray == null)
                                            {
                                                // A group with no argument array, or an empty one,
                                                // keeps just its header row.
                                                continue;
                                            }
                                            if (argumentJArray.Count < 1)
                                            {
                                                continue;
                                            }
                                            this.RenderArgumentList(argumentJArray);
                                        }
                                        else
                                        {
                                            this.RenderMenu(2, menuJToken2);
                                        }
                                    }
                                }

                                // Applies the layout once, after every row control exists. For
                                // example, one group with a header and two visible arguments gives
                                // 3 controls, 3 absolute rows and a content height of 150.
                                this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    this.SuspendLayout();
                                    this.topPanel.SuspendLayout();
                                    this.contentPanel.SuspendLayout();
                                    this.contentTLP.SuspendLayout();

                                    int controlSize = this.ControlList.Count;
                                    // Each row is 50 pixels high, so the panel height grows
                                    // linearly with the number of rows, with no scrolling inside
                                    // the table itself.
                                    int tableHeight = controlSize * 50;

                                    this.contentPanel.Height = tableHeight;

                                    this.contentTLP.RowCount = controlSize;
                                    this.contentTLP.RowStyles.Clear();
                                    for (int i = 0; i < controlSize; i++)
                                    {
                                        this.contentTLP.RowStyles.Insert(i, new RowStyle(SizeType.Absolute, 50));
                                    }

                                    for (int i = 0; i < controlSize; i++)
                                    {
                                        IProfiNetArgumentPageControl funArgumentPageControl = this.ControlList[i];
                                        // Only entries that are Controls get a table cell. The row
                                        // count above still includes every entry in ControlList.
                                        Control funArgumentPageControl2 = funArgumentPageControl as Control;
                                        if (funArgumentPageControl2 != null)
                                        {
                                            funArgumentPageControl2.Dock = DockStyle.Fill;
                                            this.contentTLP.Controls.Add(funArgumentPageControl2, 0, i);
                                        }
                                    }

                                    this.contentTLP.ResumeLayout(true);
                                    this.contentPanel.ResumeLayout(true);
                                    this.topPanel.ResumeLayout(true);
                                    this.ResumeLayout(true);
                                }));

                                }
                                catch (Exception ex)
                                {
                                    // Any failure during loading is logged as a warning. The rows
                                    // built up to that point stay in the lists, but they are laid
                                    // out only if the layout step was reached.
                                    log.Warn(ex, "加载PROFINET参数分组列表已中断");
                                }
                                finally
                                {
                                    // Ends the task page created by the UI worker once the layout is
                                    // applied, or once loading stops early.
                                    pTTInstance.UpdateStatus("Stop");
                                }
                            }
                        }

                        // Re-enables the OK button after the load, on both the shutdown path and
                        // the locked path.
                        this.ShieldEvent = false;
                    });
                }
            }

            // Resumes the layout of the reset, still empty table. The rows themselves arrive later
            // from the thread.
            this.contentTLP.ResumeLayout(true);
            this.contentPanel.ResumeLayout(true);
            this.topPanel.ResumeLayout(true);
            this.ResumeLayout(true);

            this.ShieldEvent = false;

            // CloseUI pops this entry again, so each RenderUI call is expected to be followed by
            // one CloseUI call.
            GUIStack.Push(this);
        }

        /// <summary>
        /// Closes all child row controls and sets the lists and resources to null. RenderUI and
        /// okBtn_Click treat a null list as a closed form.
        /// </summary>
        public void CloseUI()
        {
            if (this.ControlList != null)
            {
                if (this.ControlList.Count > 0)
                {
                    this.ControlList.Clear();
                }
                this.ControlList = null;
            }

            if (this.ArgumentList != null)
            {
                if (this.ArgumentList.Count > 0)
                {
                    foreach (IProfiNetArgumentPageControl funArgumentPageControl in this.ArgumentList)
                    {
                        funArgumentPageControl.CloseUI();
                    }
                    this.ArgumentList.Clear();
                }
                this.ArgumentList = null;
            }

            if (this.MenuList != null)
            {
                if (this.MenuList.Count > 0)
                {
                    foreach (IProfiNetArgumentPageControl menuPageControl in this.MenuList)
                    {
                        menuPageControl.CloseUI();
                    }
                    this.MenuList.Clear();
                }
                this.MenuList = null;
            }

            // The null check makes a second CloseUI call skip the Pop.
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;
            this.AppSession = null;
        }

        /// <summary>
        /// Runs on the loading thread. It creates one ProfiNetArgumentPageControl on the UI thread
        /// for each argument whose "Visible" is true, and adds it to both ArgumentList and
        /// ControlList.
        /// </summary>
        private void RenderArgumentList(JArray param)
        {
            if (param == null)
            {
                return;
            }

            if (param.Count < 1)
            {
                return;
            }

            foreach (JToken argumentJToken in param)
            {
                Boolean visible = argumentJToken.Value<Boolean>("Visible");
                if (visible == false)
                {
                    continue;
                }

                this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    ProfiNetArgumentPageControl funArgumentPageControl = this.AppSession
                        .GetAppBean("ProfiNetArgumentPageControl").GetValue<ProfiNetArgumentPageControl>();
                    funArgumentPageControl.BackColor = Color.LightGray;
                    // The argument token kept in Tag is read back by okBtn_Click for its
                    // "Changeable" flag.
                    funArgumentPageControl.Tag = argumentJToken;
                    funArgumentPageControl.RenderUI();

                    this.ArgumentList.Add(funArgumentPageControl);
                    this.ControlList.Add(funArgumentPageControl);
                }));
            }
        }

        /// <summary>
        /// Adds a header row for this menu at the given level, then recurses into its "MenuList" at
        /// level plus one, then adds its own arguments. For example, a group's Menu at level 2 with
        /// one submenu yields rows at levels 2 and 3, followed by the level-2 menu's arguments.
        /// </summary>
        private void RenderMenu(int level, JToken menuJToken)
        {
            if (menuJToken == null)
            {
                return;
            }

            String menuName = menuJToken.Value<String>("Name");

            JToken menuJToken3 = new JObject();
            menuJToken3["Name"] = menuName;
            menuJToken3["Level"] = level;

            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                ProfiNetMenuPageControl menuPageControl = this.AppSession.GetAppBean("ProfiNetMenuPageControl")
                    .GetValue<ProfiNetMenuPageControl>();
                menuPageControl.Tag = menuJToken3;
                menuPageControl.RenderUI();

                this.MenuList.Add(menuPageControl);
                this.ControlList.Add(menuPageControl);
            }));


            // Submenus are rendered before this menu's own arguments. As a result, those arguments
            // appear below the whole nested subtree.
            JArray menuJArray = menuJToken["MenuList"] as JArray;
            if (menuJArray != null)
            {
                if (menuJArray.Count > 0)
                {
                    int level1 = level + 1;
                    foreach (JToken menuJToken1 in menuJArray)
                    {
                        this.RenderMenu(level1, menuJToken1);
                    }
                }
            }

            JArray argumentJArray = menuJToken["ArgumentList"] as JArray;
            if (argumentJArray != null)
            {
                if (argumentJArray.Count > 0)
                {
                    this.RenderArgumentList(argumentJArray);
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows each time the form loads.
        /// </summary>
        private void ProfiNetArgumentGroupEditPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Every close path, including the Cancel button and the successful OK path, ends up here
        /// through Close.
        /// </summary>
        private void ProfiNetArgumentGroupEditPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void ProfiNetArgumentGroupEditPageForm_Shown(object sender, EventArgs e)
        {
            // Takes the pending thread and clears the field so that the thread is started only
            // once. A later RenderUI call builds a new thread.
            Thread __Thread = this.__Thread;
            this.__Thread = null;
            if (__Thread != null)
            {
                __Thread.Start();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sends the edited values only when at least one changeable argument exists and every one
        /// of them is checked. Otherwise it either returns with the dialog still open or closes the
        /// dialog without a request.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // Ignores clicks while loading or while a previous click is still being handled.
            if (this.ShieldEvent == true)
            {
                return;
            }
            this.ShieldEvent = true;

            // Each early return resets ShieldEvent so the button works again.
            JToken selectJToken = this.Tag as JToken;
            if (selectJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }

            if (this.ArgumentList == null)
            {
                this.ShieldEvent = false;
                return;
            }

            if (this.ArgumentList.Count < 1)
            {
                this.ShieldEvent = false;
                return;
            }

            JArray parameterJArray = new JArray();
            Boolean findUncheckArgument = false;
            // Builds one {ArgumentId, Value} object for each changeable argument, in row order.
            // For example, three rows with one read-only row produce a two-element array.
            foreach (IProfiNetArgumentPageControl funArgumentPageControl in this.ArgumentList)
            {
                JToken parameterTemplate = funArgumentPageControl.Tag as JToken;
                if (parameterTemplate == null)
                {
                    continue;
                }

                // Arguments whose template is not marked "Changeable" are never sent.
                Boolean changeable = parameterTemplate.Value<Boolean>("Changeable");
                if (changeable == false)
                {
                    continue;
                }

                // A control that returns no argument is skipped and does not count as unchecked.
                JToken argumentJToken = funArgumentPageControl.GetArgument();
                if(argumentJToken == null)
                {
                    continue;
                }

                // A single unchecked argument discards everything collected so far. No request is
                // sent and the dialog stays open.
                Boolean check = argumentJToken.Value<Boolean>("Check");
                if (check == false)
                {
                    findUncheckArgument = true;
                    parameterJArray.Clear();
                    parameterJArray = null;
                    break;
                }

                String argumentId = argumentJToken.Value<String>("ArgumentId");
                String value = argumentJToken.Value<String>("Value");

                JToken parameterJToken = new JObject();
                parameterJToken["ArgumentId"] = argumentId;
                parameterJToken["Value"] = value;
                parameterJArray.Add(parameterJToken);
            }
            if (findUncheckArgument == true)
            {
                this.ShieldEvent = false;
                return;
            }

            if (parameterJArray == null)
            {
                this.Close();
                this.ShieldEvent = false;
                return;
            }

            // When there is nothing changeable to send, the dialog closes without contacting the
            // server.
            if (parameterJArray.Count < 1)
            {
                this.Close();
                this.ShieldEvent = false;
                return;
            }

            log.Debug("调用业务模块修改PROFINET参数列表");
            // The dialog closes only when the update succeeded; a failure is logged and shown to
            // the user, and the dialog stays open with the edits.
            Boolean updated = false;
            // The whole array goes in one request. The Success callback sets the flag checked
            // after Request() returns.
            this.ServerClient.CreateRequest("/Business/ProfiNet/UpdateArgumentList", parameterJArray)
                .Success((Object _) =>
                {
                    updated = true;
                    log.Debug("业务模块成功修改PROFINET参数列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改PROFINET参数列表");
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                })
                .Request();

            // Closing here triggers CloseUI through FormClosing. ShieldEvent is cleared afterwards
            // either way.
            if (updated)
            {
                this.Close();
            }
            this.ShieldEvent = false;
        }

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout from the resource file. The top panel holds the scrolling
        /// content table, and the button row places OK in column 1 and Cancel in column 3. It also
        /// wires Load, Shown and FormClosing to the render, thread-start and close handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetArgumentGroupEditPageForm));
            this.centerTLP = new TableLayoutPanel();
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.topPanel = new Panel();
            this.contentPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.centerTLP.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonPanel, 0, 1);
            this.centerTLP.Controls.Add(this.topPanel, 0, 0);
            this.centerTLP.Name = "centerTLP";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.contentPanel);
            this.topPanel.Name = "topPanel";
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.contentTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Name = "contentTLP";
            // 
            // ProfiNetArgumentGroupEditPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetArgumentGroupEditPageForm";
            this.FormClosing += new FormClosingEventHandler(this.ProfiNetArgumentGroupEditPageForm_FormClosing);
            this.Load += new EventHandler(this.ProfiNetArgumentGroupEditPageForm_Load);
            this.Shown += new EventHandler(this.ProfiNetArgumentGroupEditPageForm_Shown);
            this.centerTLP.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

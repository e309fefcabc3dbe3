/*
 * Lets the user pick a module from a tree and add it under the module described by the JToken in
 * Tag. RenderUI translates two messages, builds a loader thread and pushes the form on GUIStack;
 * the first Shown event starts that thread, which runs a loading task page, fetches modules and
 * categories for TGSDId, and fills the tree through Invoke on GUIStack.RootGUI before docking
 * PageControl in contentPanel. Selecting a module node gives PageControl a new Tag, and OK sends
 * PageControl.Check()'s result to the server on another thread, setting DialogResult to Yes once a
 * module id comes back. ShieldEvent is shared by the loader thread and every handler except Cancel
 * to suppress selection and click handling while work runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// DialogResult starts as No, becomes Cancel on the cancel button or a null module list, and
    /// Yes after a successful add.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModuleAddPageForm", Type = typeof(ProfiNetModuleAddPageForm))]
    public class ProfiNetModuleAddPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Its Tag is rebuilt on each module selection, and its Check result is the body of the add
        /// request; CloseUI closes it too.
        /// </summary>
        [AppResource("ProfiNetModuleAddPageControl")]
        public ProfiNetModuleAddPageControl PageControl;
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created by RenderUI and taken exactly once by the Shown handler, which nulls it before
        /// starting so a later Shown never starts it again.
        /// </summary>
        private Thread __Thread;
        private bool ShieldEvent;
        /// <summary>
        /// Both messages are translated on the UI thread in RenderUI so the loader thread only
        /// reads them.
        /// </summary>
        private string WarningText;
        private string ModuleListNULL;

        /// <summary>
        /// Builds the loader but does not start it; with a Tag that is not a JToken no thread is
        /// made, the tree stays empty and PageControl is never added.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            if (Tag is JToken jsonToken)
            {
                string tGSDId = jsonToken.Value<string>("TGSDId");
                WarningText = LanguageHelper.Translate("${ProfiNet.MessageType.Warning}");
                ModuleListNULL = LanguageHelper.Translate("${ProfiNet.GUI.Module.GSD.ModuleListNULL}");
                __Thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    // Set again because RenderUI clears the flag before this thread starts, and
                    // AfterSelect must do nothing while nodes are being added.
                    ShieldEvent = true;
                    TorvoLin.Common.TATK.ITTInstance taskInstance = new TorvoLin.Common.TATK.TTInstanceImpl();
                    {
                        TorvoLin.Common.TATK.ITTUIWorker taskUIWorker = new TorvoLin.Common.TATK.TTUIWorkerImpl();
                        taskUIWorker.OnCreateUI = () => new GSDModuleListLoadTaskPage();
                        taskInstance.AddObject(taskUIWorker);
                    }
                    {
                        TorvoLin.Common.TATK.ITTMainWorker taskMainWorker = new TorvoLin.Common.TATK.TTMainWorkerImpl();
                        taskInstance.AddObject(taskMainWorker);
                    }
                    taskInstance.Run();
                    // When no lock comes back the instance is shut down and nothing is fetched,
                    // leaving the tree empty.
                    object taskLock = TorvoLin.Common.TATK.TTLockHelper.GetTaskLock(taskInstance);
                    if (taskLock == null)
                    {
                        taskInstance.Shutdown();
                    }
                    else
                    {
                        lock (taskLock)
                        {
                            log.Debug("调用业务模块获取可添加的GSD模块列表");
                            JToken categoryListJToken = null;
                            ServerClient.CreateRequest("/Business/Project/GSD/GetModuleListByReference", tGSDId)
                            .Success((categoryListObject) =>
                            {
                                log.Debug("业务模块成功获取可添加的GSD模块列表");
                                categoryListJToken = categoryListObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功获取可添加的GSD模块列表");
                            })
                            .Request();
                            // Only a null response takes this path; a response without either list
                            // still reaches the else branch and shows an empty tree with
                            // PageControl.
                            if (categoryListJToken == null)
                            {
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    System.Windows.Forms.MessageBox.Show(
                                        GUIStack.Peek(),
                                        ModuleListNULL,
                                        WarningText,
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Warning);
                                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                                }));
                            }
                            else
                            {
                                // Every suspend and BeginUpdate here is undone by the final Invoke
                                // below, so the two blocks must change together.
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    SuspendLayout();
                                    splitContainer.SuspendLayout();
                                    splitContainer.Panel1.SuspendLayout();
                                    treeView.SuspendLayout();
                                    treeView.BeginUpdate();
                                    splitContainer.Panel2.SuspendLayout();
                                    contentPanel.SuspendLayout();
                                }));
                                // Modules are added at the root before categories, so they appear
                                // above them; each node is built and rendered on this thread and
                                // only the Add is marshalled.
                                if (categoryListJToken["ModuleList"] is JArray moduleJArray && moduleJArray.Count > 0)
                                {
                                    foreach (JToken moduleJToken in moduleJArray)
                                    {
                                        GSDModuleTreeNode moduleNode = new GSDModuleTreeNode();
                                        moduleNode.Tag = moduleJToken;
                                        moduleNode.RenderUI();
                                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            treeView.Nodes.Add(moduleNode);
                                        }));
                                    }
                                }
                                if (categoryListJToken["CategoryList"] is JArray categoryJArray && categoryJArray.Count > 0)
                                {
                                    foreach (JToken categoryJToken in categoryJArray)
                                    {
                                        GSDCategoryBTreeNode categoryNode = new GSDCategoryBTreeNode();
                                        categoryNode.Tag = categoryJToken;
                                        categoryNode.RenderUI();
                                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            treeView.Nodes.Add(categoryNode);
                                        }));
                                    }
                                }
                                // PageControl is added only here, after a non-null list, and the
                                // layout is resumed in the reverse order of the suspends above.
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    treeView.ExpandAll();
                                    PageControl.Dock = DockStyle.Fill;
                                    contentPanel.Controls.Add(PageControl);
                                    treeView.EndUpdate();
                                    treeView.ResumeLayout(true);
                                    contentPanel.ResumeLayout(true);
                                    splitContainer.Panel2.ResumeLayout(true);
                                    splitContainer.Panel1.ResumeLayout(true);
                                    splitContainer.ResumeLayout(true);
                                    ResumeLayout(true);
                                }));
                            }
                            // Reported while still holding the task lock, after all tree updates
                            // have been invoked.
                            taskInstance.UpdateStatus("Stop");
                        }
                    }
                    ShieldEvent = false;
                }));
            }
            // Runs right after the thread is created and before it starts, so handlers are live
            // again until the loader sets the flag.
            ShieldEvent = false;
            GUIStack.Push(this);
        }

        /// <summary>
        /// PageControl is closed before the stack is popped, undoing RenderUI's Push; the null
        /// checks turn a second call into a no-op for both.
        /// </summary>
        public void CloseUI()
        {
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;
        }
        private System.ComponentModel.IContainer components = null;

        public ProfiNetModuleAddPageForm()
        {
            InitializeComponent();
            DialogResult = DialogResult.No;
            __Thread = null;
        }

        /// <summary>
        /// The first Shown only starts the loader; any later Shown refreshes PageControl from the
        /// selected node the same way AfterSelect does.
        /// </summary>
        private void ProfiNetModuleAddPageForm_Shown(object sender, EventArgs e)
        {
            var tmp_Thread = __Thread;
            __Thread = null;
            if (tmp_Thread != null) { tmp_Thread.Start(); return; }
            if (ShieldEvent) return;
            ShieldEvent = true;
            if (Tag is JToken globalModuleJToken)
            {
                string globalModuleId = globalModuleJToken.Value<string>("Id");
                TreeNode selectedNode = treeView.SelectedNode;
                // Only module nodes with a JToken Tag update PageControl; selecting a category
                // node leaves its previous content.
                if (selectedNode is GSDModuleTreeNode moduleNode && moduleNode.Tag is JToken moduleJToken)
                {
                    string moduleId = moduleJToken.Value<string>("Id");
                    JToken addModuleParam = new JObject();
                    addModuleParam["ParentId"] = globalModuleId;
                    // The copy keeps the tree node's Tag unchanged: with parent Id "g1" and module
                    // {"Id":"m1"}, PageControl gets
                    // {"ParentId":"g1","Module":{"Id":"m1","TGSDId":"m1"}}.
                    JToken dupModuleJToken = moduleJToken.DeepClone();
                    dupModuleJToken["TGSDId"] = moduleId;
                    addModuleParam["Module"] = dupModuleJToken;
                    PageControl.Tag = addModuleParam;
                    PageControl.RenderUI();
                }
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// Skipped while ShieldEvent is set, so selections made during loading or an add request
        /// are ignored.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (Tag is JToken globalModuleJToken)
                {
                    string globalModuleId = globalModuleJToken.Value<string>("Id");
                    TreeNode selectedNode = treeView.SelectedNode;
                    if (selectedNode is GSDModuleTreeNode moduleNode && moduleNode.Tag is JToken moduleJToken)
                    {
                        string moduleId = moduleJToken.Value<string>("Id");
                        JToken addModuleParam = new JObject();
                        addModuleParam["ParentId"] = globalModuleId;
                        JToken dupModuleJToken = moduleJToken.DeepClone();
                        dupModuleJToken["TGSDId"] = moduleId;
                        addModuleParam["Module"] = dupModuleJToken;
                        PageControl.Tag = addModuleParam;
                        PageControl.RenderUI();
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// The flag stays set while a request runs, blocking more clicks; on failure it is cleared
        /// on the form's thread, and on success it stays set with DialogResult Yes.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;
            if (Tag is JToken)
            {
                JToken addModuleParam = PageControl.Check();
                if (addModuleParam != null)
                {
                    log.Debug("调用异步任务模块添加PROFINET模块");
                    new Thread(new ThreadStart(() =>
                    {
                        string moduleId = null;
                        ServerClient.CreateRequest("/Actuator/ProfiNet/AddModule", addModuleParam)
                        .Success((moduleIdObject) =>
                        {
                            log.Debug("异步任务模块成功添加PROFINET模块");
                            moduleId = moduleIdObject as string;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功添加PROFINET模块");
                        })
                        .Request();
                        // Success means a non-empty string; an error, a non-string result or an
                        // empty id all count as failure.
                        if (string.IsNullOrEmpty(moduleId))
                        {
                            log.Error("无法添加PROFINET模块");
                            this.Invoke(new MethodInvoker(() => { ShieldEvent = false; }));
                            return;
                        }
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.Yes; }));
                    })).Start();
                    return;
                }
            }
            // The guard is released here only when no request thread was started.
            ShieldEvent = false;
        }

        /// <summary>
        /// Not guarded by ShieldEvent, so it still works during loading or a pending add request.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tree sits in the left panel and contentPanel, where PageControl is docked, in
        /// topTLP; AfterSelect, Shown and both button handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetModuleAddPageForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeView = new System.Windows.Forms.TreeView();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.rightPanel);
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.centerTLP);
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Name = "centerTLP";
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
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.contentPanel, 1, 1);
            this.topTLP.Name = "topTLP";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetModuleAddPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer);
            this.Name = "ProfiNetModuleAddPageForm";
            this.Shown += new System.EventHandler(this.ProfiNetModuleAddPageForm_Shown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private SplitContainer splitContainer;
        private TreeView treeView;
        private Panel rightPanel;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel buttonTLP;
        private TableLayoutPanel topTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
    }
}

/*
 * Dialog form that lets the user pick a sub module from a tree loaded from the server and submit
 * it for adding under the parent given in Tag. RenderUI reads TGSDId from Tag and builds a loader
 * thread without starting it; the Shown handler starts it, so RenderUI must run before the form is
 * shown. The loader runs a task instance with a progress page, requests the module and category
 * lists, builds tree nodes and marshals every control change onto the UI thread. Selecting a sub
 * module node fills PageControl with a parameter object, and OK sends PageControl's checked result
 * to the server on another thread, closing with Yes on success. ShieldEvent is shared by the
 * handlers and the loader thread so events are ignored while another step is in progress.
 */
namespace PelmeDor.Common.GUI
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using NLog;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Threading;
    using System.Windows.Forms;
    using Newtonsoft.Json.Linq;
    using TorvoLin;
    using TorvoLin.Common.TATK;
    using PelmeDor.Common;

    [ToolboxItem(false)]
    [AppUI(
       Name = nameof(ProfiNetSubModuleAddPageForm),
       Type = typeof(ProfiNetSubModuleAddPageForm)
    )]
    public partial class ProfiNetSubModuleAddPageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Loader thread built by RenderUI and left unstarted; the Shown handler takes it, nulls
        /// this field and starts it, so it runs at most once.
        /// </summary>
        private Thread __Thread;
        /// <summary>
        /// Re-entry guard shared by the UI handlers and the loader thread: while it is true,
        /// AfterSelect, the Shown fallback and OK do nothing. This keeps selection events raised
        /// while nodes are added from reaching PageControl, and blocks a second OK during a
        /// request.
        /// </summary>
        private bool ShieldEvent;

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource(nameof(ProfiNetSubModuleAddPageControl))]
        public ProfiNetSubModuleAddPageControl PageControl;

        /// <summary>
        /// Translated on the UI thread in RenderUI before the loader starts, and used later by the
        /// loader's warning box.
        /// </summary>
        private String WarningText;
        private String ModuleListNULL;

        public void RenderUI()
        {
            // Set for the length of the setup so events raised during it are ignored; the loader
            // sets it again itself once it runs.
            ShieldEvent = true;

            // Without a JToken Tag no loader is built, and Shown then takes its fallback path with
            // an empty tree.
            if (this.Tag is JToken GSDFileJToken)
            {
                // 获取GSD库文件值。
                String tGSDId = GSDFileJToken.Value<String>("TGSDId");

                // 获取语言消息文本。
                WarningText = LanguageHelper.Translate("${ProfiNet.MessageType.Warning}");
                ModuleListNULL = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.GSD.ModuleListNULL}");

                // 创建加载模块树的异步线程。
                __Thread = new Thread(() =>
                {
                    // The loader holds the guard for its whole run and clears it on both exits:
                    // after the lock-failure shutdown and after the tree is built.
                    ShieldEvent = true;

                    // 创建异步任务模块，用于异步加载模块列表。
                    ITTInstance apTaskInstance = new TTInstanceImpl();
                    // The UI worker supplies GSDSubModuleListLoadTaskPage as the page the task
                    // instance shows while the list loads; it and the main worker are both added
                    // before Run.
                    ITTUIWorker apTaskUIWork = new TTUIWorkerImpl();
                    apTaskUIWork.OnCreateUI = () =>
                    {
                        return new GSDSubModuleListLoadTaskPage();
                    };
                    apTaskInstance.AddObject(apTaskUIWork);
                    ITTMainWorker apTaskMainWork = new TTMainWorkerImpl();
                    apTaskInstance.AddObject(apTaskMainWork);

                    // 运行异步任务模块。
                    apTaskInstance.Run();

                    // 开始获取类别列表。
                    Object LockObject = TTLockHelper.GetTaskLock(apTaskInstance);

                    // Without a lock the task instance is shut down and the loader returns,
                    // leaving the tree empty.
                    if (LockObject == null)
                    {
                        apTaskInstance.Shutdown();
                        ShieldEvent = false;
                        return;
                    }

                    // 获取线程锁。
                    lock (LockObject)
                    {
                        log.Debug("调用业务模块获取可添加的GSD子模块列表");
                        JToken categoryListJToken = null;
                        // The reference key sent is the TGSDId read from the form's Tag.
                        ServerClient.CreateRequest("/Business/Project/GSD/Sub/GetModuleListByReference", tGSDId)
                            .Success((Object categoryListObject) =>
                            {
                                log.Debug("业务模块成功获取可添加的GSD子模块列表");
                                categoryListJToken = categoryListObject as JToken;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, $"业务模块未能成功获取可添加的GSD子模块列表");
                            })
                            .Request();
                        // The result stays null when the Error callback ran or the result was not
                        // a JToken; the user is warned and the dialog ends as Cancel.
                        if (categoryListJToken == null)
                        {
                            // Every control change goes through RootGUI.Invoke because this code
                            // runs on the loader thread; Invoke waits for the UI thread, so these
                            // steps keep their order.
                            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                MessageBox.Show(GUIStack.Peek(), ModuleListNULL, WarningText, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // Setting DialogResult closes the form when it is shown modally.
                                DialogResult = DialogResult.Cancel;
                            }));
                        }
                        else
                        {
                            // Layout and drawing are suspended before nodes are added one Invoke
                            // at a time, and resumed in reverse order at the end, so the tree is
                            // redrawn once.
                            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                this.SuspendLayout();
                                this.splitContainer.SuspendLayout();
                                this.splitContainer.Panel1.SuspendLayout();
                                this.treeView.SuspendLayout();
                                this.treeView.BeginUpdate();
                                this.splitContainer.Panel2.SuspendLayout();
                                this.contentPanel.SuspendLayout();
                            }));

                            // 构建模块树。
                            if (!(categoryListJToken["SubModuleList"] is JArray moduleListJArray))
                            {

                            }
                            else
                            {
                                // A missing or empty SubModuleList adds no module nodes;
                                // categories are still built below.
                                if (moduleListJArray.Count < 1)
                                {

                                }
                                else
                                {
                                    foreach (JToken moduleJToken in moduleListJArray)
                                    {
                                        // Each node is built and rendered from its JToken on the
                                        // loader thread before it is attached; only Nodes.Add runs
                                        // on the UI thread.
                                        GSDSubModuleTreeNode moduleNode = new GSDSubModuleTreeNode();
                                        moduleNode.Tag = moduleJToken;
                                        moduleNode.RenderUI();
                                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            this.treeView.Nodes.Add(moduleNode);
                                        }));
                                    }
                                }
                            }

                            // 构建类别树。
                            if (!(categoryListJToken["CategoryList"] is JArray categoryListJArray))
                            {
                        
                            }
                            else
                            {
                                if (categoryListJArray.Count < 1)
                                {

                                }
                                else
                                {
                                    // Category nodes are added after the module nodes, so modules
                                    // come first at the root of the tree.
                                    foreach (JToken categoryJToken in categoryListJArray)
                                    {
                                        GSDCategoryCTreeNode categoryNode = new GSDCategoryCTreeNode();
                                        categoryNode.Tag = categoryJToken;
                                        categoryNode.RenderUI();
                                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            this.treeView.Nodes.Add(categoryNode);
                                        }));
                                    }
                                }    
                            }

                            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                // PageControl is hosted in contentPanel only after the tree is
                                // full, and only on this success path.
                                this.treeView.ExpandAll();
                                PageControl.Dock = DockStyle.Fill;
                                this.contentPanel.Controls.Add(PageControl);
                                this.treeView.EndUpdate();
                                this.treeView.ResumeLayout(true);
                                this.contentPanel.ResumeLayout(true);
                                this.splitContainer.Panel2.ResumeLayout(true);
                                this.splitContainer.Panel1.ResumeLayout(true);
                                this.splitContainer.ResumeLayout(true);
                                this.ResumeLayout(true);
                            }));
                        }

                        // 主工作模块更改状态为STOP。
                        apTaskInstance.UpdateStatus("Stop");
                    }
                    ShieldEvent = false;
                });
            }

            ShieldEvent = false;

            // 将当前窗体压栈。
            GUIStack.Push(this);
        }

        /// <summary>
        /// Closes PageControl, pops this form from GUIStack as the counterpart of the Push in
        /// RenderUI, and drops the references. Each step checks for null, so a second call skips
        /// fields already cleared.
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

        public ProfiNetSubModuleAddPageForm()
        {
            InitializeComponent();
            // Cancel is the default result, so closing the dialog any way other than a successful
            // OK reports Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.__Thread = null;
        }

        private void ProfiNetSubModuleAddPageForm_Shown(object sender, EventArgs e)
        {
            // The thread is taken and the field cleared before Start, so only the first Shown
            // starts the loader.
            Thread th = __Thread;
            __Thread = null;
            if (th != null)
            {
                th.Start();
            }
            else
            {
                // Fallback when no loader was built: it repeats the AfterSelect work for the
                // selected node, if there is one.
                if (!ShieldEvent)
                {
                    ShieldEvent = true;

                    if (Tag is JToken parentJToken)
                    {
                        String parentId = parentJToken.Value<String>("Id");
                        TreeNode tn = this.treeView.SelectedNode;
                        if (tn == null)
                        {

                        }
                        else
                        {
                            if (tn is GSDSubModuleTreeNode moduleNode)
                            {
                                if (!(moduleNode.Tag is JToken moduleJToken))
                                {

                                }
                                else
                                {
                                    string moduleId = moduleJToken.Value<String>("Id");
                                    JToken param = new JObject();
                                    param["ParentId"] = parentId;
                                    JToken subModuleJToken = moduleJToken.DeepClone();
                                    subModuleJToken["TGSDId"] = moduleId;
                                    param["SubModule"] = subModuleJToken;
                                    this.PageControl.Tag = param;
                                    this.PageControl.RenderUI();
                                }
                            }
                        }
                    }
                    ShieldEvent = false;
                }
            }
        }

        /// <summary>
        /// Only a selected GSDSubModuleTreeNode with a JToken Tag reaches PageControl; category
        /// nodes and untagged nodes leave it unchanged.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                
                if (Tag is JToken parentJToken)
                {
                    String parentId = parentJToken.Value<String>("Id");
                    TreeNode tn = this.treeView.SelectedNode;
                    if (tn == null)
                    {

                    }
                    else
                    {
                        if (tn is GSDSubModuleTreeNode moduleNode)
                        {
                            if (!(moduleNode.Tag is JToken moduleJToken))
                            {

                            }
                            else
                            {
                                string moduleId = moduleJToken.Value<String>("Id");
                                // Example: a form Tag of {Id:"p1"} and a module {Id:"m1",...} give
                                // {ParentId:"p1", SubModule:{Id:"m1",...,TGSDId:"m1"}}.
                                JToken param = new JObject();
                                param["ParentId"] = parentId;
                                // The module is deep-cloned so adding TGSDId does not change the
                                // JToken held in the tree node's Tag.
                                JToken subModuleJToken = moduleJToken.DeepClone();
                                subModuleJToken["TGSDId"] = moduleId;
                                param["SubModule"] = subModuleJToken;
                                this.PageControl.Tag = param;
                                this.PageControl.RenderUI();
                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// PageControl.Check() returns the parameter to send, or null; on null nothing is sent and
        /// the guard is released below.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (Tag is JToken addJToken)
                {
                    // 检查页面输入项。
                    JToken addModuleParam = PageControl.Check();

                    if (addModuleParam == null)
                    {

                    }
                    else
                    {
                        log.Debug("调用异步任务模块添加PROFINET子模块");
                        // The request runs on a new thread so the UI stays responsive; the guard
                        // stays set until the request finishes.
                        new Thread(() =>
                        {
                            String moduleId = null;
                            ServerClient.CreateRequest("/Actuator/ProfiNet/Sub/AddModule", addModuleParam)
                                .Success((Object moduleIdObject) =>
                                {
                                    log.Debug("异步任务模块成功添加PROFINET子模块");
                                    moduleId = moduleIdObject as String;
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, $"异步任务模块未能成功添加PROFINET子模块");
                                })
                                .Request();
                            // An empty or missing id counts as failure: the guard is released on
                            // the UI thread so OK can be pressed again.
                            if (String.IsNullOrEmpty(moduleId))
                            {
                                log.Error($"无法添加PROFINET子模块");
                                this.Invoke(new MethodInvoker(() => { ShieldEvent = false; }));
                            }
                            else
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    // Yes tells the caller the add succeeded and closes the modal
                                    // dialog.
                                    DialogResult = DialogResult.Yes;
                                }));
                            }
                        }).Start();
                        return;
                    }
                }

                // The guard is released here only when no request thread was started.
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}

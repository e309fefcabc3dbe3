/*
 * A dialog for choosing a GSD port submodule and adding it as a PROFINET port submodule. RenderUI
 * prepares a worker thread that the Shown handler starts. The thread requests the available
 * modules and categories for the TGSDId in Tag, then fills the left tree through
 * GUIStack.RootGUI.Invoke and places the injected page control in the right panel. Selecting a
 * module node passes a payload built from the form's Tag and that module to the page control, and
 * OK sends the page control's checked result to the add-module request. RenderUI pushes the form
 * on GUIStack and CloseUI pops it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetPortSubModuleAddPageForm", Type = typeof(ProfiNetPortSubModuleAddPageForm))]
    public partial class ProfiNetPortSubModuleAddPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 当前语言存储器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("ProfiNetPortSubModuleAddPageControl")]
        public ProfiNetPortSubModuleAddPageControl PageControl;

        /// <summary>
        /// Built in RenderUI and started by the first Shown event; the Shown handler clears it
        /// before starting, so the load runs at most once.
        /// </summary>
        private Thread __Thread;

        /// <summary>
        /// Blocks tree selection, Shown and OK handling while set. The UI thread and the worker
        /// thread both write it, and the worker keeps it set for the whole load.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Translated in RenderUI and read later by the worker thread's warning box.
        /// </summary>
        private string WarningText;

        private string ModuleListNULL;

        public ProfiNetPortSubModuleAddPageForm()
        {
            InitializeComponent();

            // Stays Cancel unless OK succeeds and sets Yes.
            this.DialogResult = DialogResult.Cancel;

            this.__Thread = null;
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            // Without a JToken Tag no thread is built, so the Shown handler goes straight to its
            // selection branch; the form is still pushed on GUIStack.
            if (this.Tag is JToken arg)
            {
                string tGSDId = arg.Value<string>("TGSDId");
                this.WarningText = this.LanguageHelper.Translate("${ProfiNet.MessageType.Warning}");
                this.ModuleListNULL = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.GSD.ModuleListNULL}");

                this.__Thread = new Thread(() =>
                {
                    // Set again on the worker thread because RenderUI cleared the flag before this
                    // thread was started.
                    ShieldEvent = true;

                    ITTInstance tATK = new TTInstanceImpl();
                    ITTUIWorker localUI = new TTUIWorkerImpl()
                    {
                        OnCreateUI = () => { return new GSDPortSubModuleListLoadTaskPage(); }
                    };
                    tATK.AddObject(localUI);

                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    tATK.AddObject(mainWorker);

                    tATK.Run();

                    // With a null lock the task is shut down and nothing is loaded, which leaves
                    // the tree empty. Otherwise the whole load runs under this lock and ends with
                    // UpdateStatus("Stop").
                    object taskLock = TTLockHelper.GetTaskLock(tATK);
                    if (taskLock == null)
                    {
                        tATK.Shutdown();
                    }
                    else
                    {
                        lock (taskLock)
                        {
                            //查询可添加的
                            log.Debug("调用业务模块获取可添加的GSD端口子模块列表");
                            JToken categoryListJToken = null;
                            // The callbacks only set a local, which is checked right after Request
                            // returns. A failed request is logged and leaves the local null, which
                            // leads to the warning below.
                            this.ServerClient.CreateRequest("/Business/Project/GSD/Port/Sub/GetModuleListByReference", tGSDId)
                                .Success((object categoryListObject) =>
                                {
                                    log.Debug("业务模块成功获取可添加的GSD端口子模块列表");

                                    categoryListJToken = categoryListObject as JToken;
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功获取可添加的GSD端口子模块列表");
                                })
                                .Request();

                            if (categoryListJToken == null)
                            {
                                // Controls and message boxes are touched only through
                                // RootGUI.Invoke because this code runs on the worker thread.
                                // Setting DialogResult ends a ShowDialog call, so an empty result
                                // closes the dialog as cancelled.
                                this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(GUIStack.Peek(), ModuleListNULL, WarningText,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                    this.DialogResult = DialogResult.Cancel;
                                }));
                            }
                            else
                            {
                                // Layout and tree drawing are suspended here and resumed in the
                                // final Invoke, so the nodes added one at a time below are laid
                                // out once.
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

                                //模块
                                if (categoryListJToken["PortSubModuleList"] is JArray moduleListJArray)
                                {
                                    if (moduleListJArray.Count >= 1)
                                    {
                                        foreach (JToken moduleJToken in moduleListJArray)
                                        {
                                            // The node is built and rendered on the worker thread;
                                            // only Nodes.Add is marshalled, with one Invoke per
                                            // entry.
                                            GSDPortSubModuleTreeNode moduleNode = new GSDPortSubModuleTreeNode();
                                            moduleNode.Tag = moduleJToken;
                                            moduleNode.RenderUI();

                                            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                            {
                                                this.treeView.Nodes.Add(moduleNode);
                                            }));
                                        }
                                    }
                                }

                                //类别
                                if (categoryListJToken["CategoryList"] is JArray categoryListJArray)
                                {
                                    if (categoryListJArray.Count >= 1)
                                    {
                                        foreach (JToken categoryJToken in categoryListJArray)
                                        {
                                            GSDCategoryDTreeNode categoryNode = new GSDCategoryDTreeNode();
                                            categoryNode.Tag = categoryJToken;
                                            categoryNode.RenderUI();

                                            this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                            {
                                                this.treeView.Nodes.Add(categoryNode);
                                            }));
                                        }
                                    }
                                }

                                // Runs even when both lists were empty, so in this branch the page
                                // control is placed and every Suspend above gets its matching
                                // Resume.
                                this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    this.treeView.ExpandAll();

                                    this.PageControl.Dock = DockStyle.Fill;
                                    this.contentPanel.Controls.Add(this.PageControl);

                                    this.treeView.EndUpdate();

                                    this.treeView.ResumeLayout(true);
                                    this.contentPanel.ResumeLayout(true);
                                    this.splitContainer.Panel2.ResumeLayout(true);
                                    this.splitContainer.Panel1.ResumeLayout(true);
                                    this.splitContainer.ResumeLayout(true);
                                    this.ResumeLayout(true);
                                }));
                            }

                            tATK.UpdateStatus("Stop");
                        }
                    }
                    // Cleared whichever branch ran, including the shutdown path.
                    ShieldEvent = false;
                });
            }

            ShieldEvent = false;

            // Balanced by the Pop in CloseUI.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Each reference is checked before use and then cleared, so a second call neither
            // closes the page control again nor pops GUIStack twice.
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }

            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            LanguageHelper = null;
            ServerClient = null;
        }

        private void ProfiNetPortSubModuleAddPageForm_Shown(object sender, EventArgs e)
        {
            // The field is read and cleared first, so only the first Shown starts the load. Any
            // later Shown, and a form whose RenderUI built no thread, runs the same selection
            // logic as treeView_AfterSelect.
            Thread __t = this.__Thread;
            this.__Thread = null;

            if (__t != null)
            {
                __t.Start();
            }
            else
            {
                if (!ShieldEvent)
                {
                    ShieldEvent = true;

                    if (this.Tag is JToken arg)
                    {
                        string parentId = arg.Value<string>("Id");
                        var tN = this.treeView.SelectedNode;
                        if (tN != null)
                        {
                            if (tN is GSDPortSubModuleTreeNode)
                            {
                                var x = tN as GSDPortSubModuleTreeNode;
                                if (x != null)
                                {
                                    if (x.Tag is JToken module)
                                    {
                                        string tGSDId = module.Value<string>("Id");

                                        JToken jToken = new JObject();
                                        jToken["ParentId"] = parentId;

                                        JToken newModule = module.DeepClone();
                                        newModule["TGSDId"] = tGSDId;

                                        jToken["PortSubModule"] = newModule;

                                        this.PageControl.Tag = jToken;
                                        this.PageControl.RenderUI();
                                    }
                                }
                            }
                        }
                    }
                    ShieldEvent = false;
                }
                
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (this.Tag is JToken arg)
                {
                    string parentId = arg.Value<string>("Id");
                    var tN = this.treeView.SelectedNode;
                    if (tN != null)
                    {
                        // Only module nodes drive the page control; selecting a category node
                        // leaves the current page as it is.
                        if(tN is GSDPortSubModuleTreeNode)
                        {
                            var x = tN as GSDPortSubModuleTreeNode;
                            if(x != null)
                            {
                                if (x.Tag is JToken module)
                                {
                                    // Example: a form Tag Id of "P1" and a selected module Id of
                                    // "M7" give {"ParentId":"P1","PortSubModule":{...module
                                    // fields...,"TGSDId":"M7"}}.
                                    string tGSDId = module.Value<string>("Id");

                                    JToken jToken = new JObject();
                                    jToken["ParentId"] = parentId;

                                    // A deep clone is changed, so the tree node's Tag keeps its
                                    // original contents when TGSDId is added.
                                    JToken newModule = module.DeepClone();
                                    newModule["TGSDId"] = tGSDId;

                                    jToken["PortSubModule"] = newModule;

                                    this.PageControl.Tag = jToken;
                                    this.PageControl.RenderUI();
                                }
                            }
                        }
                    }
                }
                ShieldEvent = false;

            }

        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (this.Tag is JToken arg)
                {
                    // A null from Check ends the click: nothing is sent and the dialog stays open.
                    JToken jToken = this.PageControl.Check();
                    if (jToken != null)
                    {
                        log.Debug("调用业务模块添加PROFINET端口子模块");
                        string moduleId = null;
                        // The add result is read after Request returns. Only a non-empty string id
                        // counts as success; any other outcome is logged and the dialog stays open
                        // for another try.
                        this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/AddModule", jToken)
                            .Success((object moduleIdObject) =>
                            {
                                log.Debug("业务模块成功添加PROFINET端口子模块");
                                moduleId = moduleIdObject as string;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功添加PROFINET端口子模块");
                            })
                            .Request();

                        if (string.IsNullOrEmpty(moduleId))
                        {
                            log.Error("无法添加PROFINET端口子模块");
                        }
                        else
                        {
                            // Yes, not OK, is the success result the dialog's caller sees.
                            DialogResult = DialogResult.Yes;
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}

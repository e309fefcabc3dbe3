/*
 * Lets the user pick a GSD device group from a vendor tree and add a PROFINET slave device from
 * it. RenderUI captures translated texts, pushes the form onto GUIStack and prepares a loader
 * thread that Shown starts once. The loader fetches the GSD device list, fills treeView through
 * GUIStack.RootGUI.Invoke and hosts PageControl, or it warns and cancels when the list is empty.
 * Selecting a group node gives PageControl a copy of the form's Tag with that group under
 * DeviceGroup. OK posts PageControl.Check's result from a worker thread and sets DialogResult to
 * Yes once an id comes back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = @"ProfiNetSlaveDeviceAddPageForm", Type = typeof(ProfiNetSlaveDeviceAddPageForm))]
    public class ProfiNetSlaveDeviceAddPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource(@"LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        [AppResource(@"GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource(@"ProfiNetSlaveDeviceAddPageControl")]
        public ProfiNetSlaveDeviceAddPageControl PageControl = null;

        /// <summary>
        /// Loader thread built by RenderUI. Shown takes it and nulls the field before Start, so it
        /// starts at most once.
        /// </summary>
        private Thread __Thread = null;

        /// <summary>
        /// Guard shared by the UI and worker threads. It mutes treeView_AfterSelect and OK while
        /// the tree loads or an add request runs.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Translated on the UI thread in RenderUI, before the loader needs it for its warning box.
        /// </summary>
        private string WarningText;

        private string DeviceListNULL;

        private IContainer components = null;
        private Panel buttonPanel;
        private Panel centerPanel;
        private SplitContainer splitContainer;
        private TreeView treeView;
        private Panel rightPanel;
        private TableLayoutPanel contentTLP;
        private Panel contentPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;

        public void RenderUI()
        {
            ShieldEvent = true;
            // Without a JToken Tag no loader is built, so Shown finds no thread and the tree stays
            // empty.
            if (!(this.Tag is JToken deviceGroup))
            {
                GUIStack.Push(this);
                ShieldEvent = false;
                return;
            }
            WarningText = LanguageHelper.Translate("${ProfiNet.MessageType.Warning}");
            DeviceListNULL = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.GSD.DeviceListNULL}");
            __Thread = new Thread(
                () =>
                {
                    // Raised again on the loader thread because RenderUI clears the guard before
                    // Shown starts this thread.
                    ShieldEvent = true;
                    // Builds and runs a task whose UI worker shows GSDDeviceListLoadTaskPage while
                    // the list loads.
                    ITTInstance task = new TTInstanceImpl();
                    ITTUIWorker ui = new TTUIWorkerImpl();
                    ui.OnCreateUI = () => { return new GSDDeviceListLoadTaskPage(); };
                    task.AddObject(ui);
                    ITTMainWorker main = new TTMainWorkerImpl();
                    task.AddObject(main);
                    task.Run();
                    object _lock = TTLockHelper.GetTaskLock(task); 
                    // If the task yields no lock, it is shut down and the tree stays empty, with
                    // the guard dropped.
                    if (_lock == null)
                    {
                        task.Shutdown();
                        ShieldEvent = false;
                        return;
                    }
                    // Both branches below end with UpdateStatus("Stop") while this lock is still
                    // held.
                    lock (_lock)
                    {
                        log.Debug("调用业务模块获取GSD设备列表");
                        // Set only by the Success callback, and only when the result is a JArray.
                        // It stays null after an error.
                        JArray vendorJArray = null;
                        ServerClient.CreateRequest("/Business/GSD/GetDeviceList", null)
                            .Success((vendorListObject) =>
                            {
                                log.Debug("业务模块成功获取GSD设备列表");
                                vendorJArray = vendorListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功获取GSD设备列表");
                            }).Request();
                        // Null and empty lists are handled alike. A warning box owned by the top
                        // of GUIStack is shown, then DialogResult becomes Cancel, which ends the
                        // form when it was opened with ShowDialog.
                        if (vendorJArray == null || vendorJArray.Count < 1)
                        {
                            GUIStack.RootGUI.Invoke(
                                new MethodInvoker(
                                    () =>
                                    {
                                        MessageBox.Show(GUIStack.Peek(), DeviceListNULL, WarningText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        DialogResult = DialogResult.Cancel;
                                    }
                                )
                            );
                        }
                        else
                        {
                            // Layout and tree painting are suspended before any node is added, and
                            // the final Invoke resumes them in reverse order. Every control change
                            // goes through RootGUI.Invoke because WinForms controls must be
                            // touched on their UI thread.
                            GUIStack.RootGUI.Invoke(
                                new MethodInvoker(
                                    () =>
                                    {
                                        this.SuspendLayout();
                                        this.splitContainer.SuspendLayout();
                                        this.splitContainer.Panel1.SuspendLayout();
                                        this.treeView.SuspendLayout();
                                        this.treeView.BeginUpdate();
                                        this.splitContainer.Panel2.SuspendLayout();
                                        this.contentPanel.SuspendLayout();
                                        return;
                                    }
                                )
                            );
                            foreach (JToken vendor in vendorJArray)
                            {
                                // Each vendor node is built and rendered on this thread. Only
                                // Nodes.Add is marshalled, with one Invoke per vendor.
                                GSDVendorTreeNode vendorTreeNode = new GSDVendorTreeNode();
                                vendorTreeNode.Tag = vendor;
                                vendorTreeNode.RenderUI();
                                GUIStack.RootGUI.Invoke(
                                    new MethodInvoker(
                                        () =>
                                        {
                                            this.treeView.Nodes.Add(vendorTreeNode);
                                            return;
                                        }
                                    )
                                );
                            }
                            GUIStack.RootGUI.Invoke(
                                new MethodInvoker(
                                    () =>
                                    {
                                        // PageControl is added to contentPanel only here, so it is
                                        // hosted only after a non-empty list.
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
                                        return;
                                    }
                                )
                            );
                        }
                        task.UpdateStatus("Stop");
                    }
                    ShieldEvent = false;
                    return;
                }
            );
            // The form is pushed while the loader is still pending; the tree fills in after the
            // form is shown.
            GUIStack.Push(this);
            ShieldEvent = false;
        }

        public void CloseUI()
        {
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            LanguageHelper = null;
            ServerClient = null;
        }

        public ProfiNetSlaveDeviceAddPageForm()
        {
            InitializeComponent();
            // Cancel is the default result, so leaving the dialog any way other than a successful
            // add reports Cancel.
            DialogResult = DialogResult.Cancel;
            __Thread = null;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            // With no JToken Tag, the page re-renders with whatever Tag it already holds.
            if (!(this.Tag is JToken deviceGroup))
            {
                this.PageControl.RenderUI();
                ShieldEvent = false;
                return;
            }
            // A null node clears the page. Nodes that are not GSDDeviceGroupTreeNode leave
            // PageControl.Tag as it was before the re-render.
            TreeNode selectedNode = e.Node;
            if (selectedNode == null)
            {
                this.PageControl.Tag = null;
            }
            else if (selectedNode is GSDDeviceGroupTreeNode)
            {
                JToken selectedToken = selectedNode.Tag as JToken;
                if (selectedToken == null)
                {
                    this.PageControl.Tag = null;
                }
                else
                {
                    // Both sides are deep-cloned, so edits on the page change neither the tree
                    // node nor the form's Tag. Example: Tag {"A":1} and group {"B":2} give
                    // PageControl.Tag {"A":1,"DeviceGroup":{"B":2}}.
                    JToken selectedData = selectedToken.DeepClone();
                    JToken currentData = deviceGroup.DeepClone();
                    currentData["DeviceGroup"] = selectedData;
                    this.PageControl.Tag = currentData;
                }
            }
            this.PageControl.RenderUI();
            ShieldEvent = false;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Sets the result only; CloseUI is not called here.
            DialogResult = DialogResult.Cancel;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            if (!(this.Tag is JToken deviceGroup))
            {
                ShieldEvent = false;
                return;
            }
            // A null from Check sends nothing and clears the guard, so OK can be pressed again.
            JToken addDeviceParam = this.PageControl.Check();
            if (addDeviceParam == null) {
                ShieldEvent = false;
                return;
            }
            log.Debug("调用异步任务模块添加PROFINET从站设备");
            new Thread(
                () =>
                {
                    string deviceId = null;
                    ServerClient.CreateRequest("/Actuator/ProfiNet/Slave/AddDevice", addDeviceParam)
                        .Success((deviceIdObject) =>
                        {
                            log.Debug("异步任务模块成功添加PROFINET从站设备");
                            // Only a string result counts as an id; any other type leaves deviceId
                            // null.
                            deviceId = deviceIdObject as string;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功添加PROFINET从站设备");
                        }).Request();
                    // A missing id is logged and the dialog stays open, so a Yes result means the
                    // device was added.
                    if (string.IsNullOrEmpty(deviceId)) {
                        log.Error("无法添加PROFINET从站设备");
                    }
                    // DialogResult and the guard are only touched on the form's UI thread, hence
                    // Invoke.
                    this.Invoke(
                        new MethodInvoker(
                            () =>
                            {
                                if (string.IsNullOrEmpty(deviceId))
                                {
                                    ShieldEvent = false;
                                    return;
                                }
                                DialogResult = DialogResult.Yes;
                                return;
                            }
                        )
                    );
                }
            ).Start();
            // ShieldEvent stays raised until the request ends, so OK is ignored while it runs.
        }

        private void ProfiNetSlaveDeviceAddPageForm_Shown(object sender, EventArgs e)
        {
            // Swapping the field to null before Start means any later call cannot start the same
            // thread twice.
            Thread thread = __Thread;
            __Thread = null;
            if (thread != null)
            {
                thread.Start();
                return;
            }
            // Reached only when no loader is pending. It renders the page for a group node already
            // selected, as AfterSelect does, but it returns when nothing is selected instead of
            // clearing the page.
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            if (!(this.Tag is JToken deviceGroup))
            {
                ShieldEvent = false;
                return;
            }
            TreeNode selectedNode = this.treeView.SelectedNode;
            if (selectedNode == null) {
                ShieldEvent = false;
                return;
            }
            if (selectedNode is GSDDeviceGroupTreeNode)
            {
                JToken selectedToken = selectedNode.Tag as JToken;
                if (selectedToken == null) {
                    ShieldEvent = false;
                    return;
                }
                JToken selectedData = selectedToken.DeepClone();
                JToken currentData = deviceGroup.DeepClone();
                currentData["DeviceGroup"] = selectedData;
                this.PageControl.Tag = currentData;
                this.PageControl.RenderUI();
            }
            ShieldEvent = false;
            return;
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
        /// Layout: treeView sits on the left of splitContainer and contentPanel in cell (1,1) of
        /// contentTLP on the right. The buttons sit in buttonPanel, with OK in column 1 and Cancel
        /// in column 3. Shown is the only one of the form's own events that is wired, so neither
        /// RenderUI nor CloseUI runs from them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetSlaveDeviceAddPageForm));
            this.splitContainer = new SplitContainer();
            this.treeView = new TreeView();
            this.rightPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.contentPanel = new Panel();
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.centerPanel = new Panel();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.centerPanel.SuspendLayout();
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
            this.treeView.AfterSelect += new TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.contentTLP);
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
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
            // centerPanel
            // 
            this.centerPanel.Controls.Add(this.splitContainer);
            resources.ApplyResources(this.centerPanel, "centerPanel");
            this.centerPanel.Name = "centerPanel";
            // 
            // ProfiNetSlaveDeviceAddPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "ProfiNetSlaveDeviceAddPageForm";
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.ProfiNetSlaveDeviceAddPageForm_Shown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.centerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

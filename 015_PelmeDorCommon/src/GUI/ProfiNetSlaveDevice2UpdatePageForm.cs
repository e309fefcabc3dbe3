/*
 * Shows an edit page for one PROFINET slave device and sends the edited parameters to the server.
 * RenderUI, run from Load, hands the JToken in Tag to the injected PageControl, docks it in
 * contentPanel and pushes the form onto GUIStack. Closing the form runs CloseUI, which pops it and
 * releases the injected resources. OK validates through PageControl.Check, posts the result from a
 * worker thread, and closes the form on the UI thread once the request returns.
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

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = @"ProfiNetSlaveDevice2UpdatePageForm", Type = typeof(ProfiNetSlaveDevice2UpdatePageForm))]
    public class ProfiNetSlaveDevice2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource(@"GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource(@"ProfiNetSlaveDevice2UpdatePageControl")]
        public ProfiNetSlaveDevice2UpdatePageControl PageControl = null;

        /// <summary>
        /// Re-entry guard. It is true while RenderUI fills the page, and from an accepted OK click
        /// until the UI-thread close, so extra clicks return at once.
        /// </summary>
        private bool ShieldEvent = false;

        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;

        public void RenderUI()
        {
            ShieldEvent = true;
            // Without a JToken Tag the page stays empty, but the form is still pushed so that
            // CloseUI's Pop has a matching Push.
            if (!(this.Tag is JToken device))
            {
                ShieldEvent = false;
                GUIStack.Push(this);
                return;
            }
            this.PageControl.Tag = device;
            this.PageControl.RenderUI();
            this.PageControl.Dock = DockStyle.Fill;
            this.contentPanel.Controls.Add(this.PageControl);
            ShieldEvent = false;
            GUIStack.Push(this);
        }

        /// <summary>
        /// Each resource is nulled after release, so a second call skips the Pop and the
        /// PageControl release instead of repeating them.
        /// </summary>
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
            ServerClient = null;
        }

        public ProfiNetSlaveDevice2UpdatePageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetSlaveDevice2UpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetSlaveDevice2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            if (!(this.Tag is JToken device))
            {
                ShieldEvent = false;
                return;
            }
            // A null from Check sends nothing. The guard is dropped so the user can edit the page
            // and press OK again.
            JToken updateDeviceParam = this.PageControl.Check();
            if (updateDeviceParam == null)
            {
                ShieldEvent = false;
                return;
            }
            new Thread(
                () =>
                {
                    log.Debug("调用异步任务模块修改PROFINET从站设备");
                    ServerClient.CreateRequest("/Actuator/ProfiNet/Slave/UpdateDevice", updateDeviceParam)
                        .Success((_) =>
                        {
                            log.Debug("异步任务模块成功修改PROFINET从站设备");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改PROFINET从站设备");
                        }).Request();
                    // Invoke needs a live window handle, so if the form was closed meanwhile the
                    // thread just ends. The catches below cover a close that lands between this
                    // check and Invoke.
                    if (this.IsDisposed || !this.IsHandleCreated)
                    {
                        return;
                    }
                    try
                    {
                        this.Invoke(
                            new MethodInvoker(
                                () =>
                                {
                                    // Close raises FormClosing, which runs CloseUI.
                                    ShieldEvent = false;
                                    this.Close();
                                }
                            )
                        );
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            ).Start();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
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
        /// Layout: centerTLP holds contentPanel in row 0 and buttonTLP in row 1, with OK in column
        /// 1 and Cancel in column 3. Sizes and texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetSlaveDevice2UpdatePageForm));
            this.centerTLP = new TableLayoutPanel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Controls.Add(this.contentPanel, 0, 0);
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
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetSlaveDevice2UpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetSlaveDevice2UpdatePageForm";
            this.FormClosing += new FormClosingEventHandler(this.ProfiNetSlaveDevice2UpdatePageForm_FormClosing);
            this.Load += new EventHandler(this.ProfiNetSlaveDevice2UpdatePageForm_Load);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows an edit page for one PROFINET slave device and sends the edited parameters to the update
 * endpoint. RenderUI, run from Load, gives the JToken in Tag to the injected PageControl, docks it
 * in contentPanel and pushes the form onto GUIStack. FormClosing runs CloseUI to pop the form and
 * release the injected resources. OK takes PageControl.Check's result, posts it from a worker
 * thread and then closes the form through Invoke.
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
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = @"ProfiNetSlaveDeviceUpdatePageForm", Type = typeof(ProfiNetSlaveDeviceUpdatePageForm))]
    public class ProfiNetSlaveDeviceUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource(@"GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource(@"ProfiNetSlaveDeviceUpdatePageControl")]
        public ProfiNetSlaveDeviceUpdatePageControl PageControl = null;

        /// <summary>
        /// Re-entry guard for OK, also raised while RenderUI fills the page.
        /// </summary>
        private bool ShieldEvent = false;

        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private TableLayoutPanel topTLP;
        private Panel contentPanel;

        public void RenderUI()
        {
            ShieldEvent = true;
            // A non-JToken Tag leaves the page empty but still pushes the form, keeping Push and
            // CloseUI's Pop paired.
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
        /// Nulling each field after use makes a repeated call skip the Pop and the PageControl
        /// release.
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

        public ProfiNetSlaveDeviceUpdatePageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetSlaveDeviceUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetSlaveDeviceUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// The blocking update runs on its own thread, and the form then closes whatever the
        /// result; failures appear only in the log. ShieldEvent stays set until the request
        /// completes.
        /// </summary>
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
            // A null from Check sends nothing. The guard is cleared so OK can be pressed again
            // after editing.
            JToken updateDeviceParam = this.PageControl.Check();
            if (updateDeviceParam == null)
            {
                ShieldEvent = false;
                return;
            }
            // The lambda captures updateDeviceParam, so the request uses the value Check returned
            // at click time.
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
                    try
                    {
                        this.Invoke(
                            new MethodInvoker(
                                () =>
                                {
                                    // Runs on the UI thread. Close fires FormClosing, so CloseUI
                                    // runs from here.
                                    ShieldEvent = false;
                                    this.Close();
                                }
                            )
                        );
                    }
                    catch (InvalidOperationException)
                    {
                        // The form was already closed; nothing left to close.
                    }
                }
            ).Start();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes without contacting the server; CloseUI still runs through FormClosing.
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
        /// Layout: centerTLP puts topTLP in row 0 and buttonTLP in row 1. contentPanel sits in
        /// topTLP's cell (1,1), with OK in buttonTLP column 1 and Cancel in column 3.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetSlaveDeviceUpdatePageForm));
            this.centerTLP = new TableLayoutPanel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.topTLP = new TableLayoutPanel();
            this.contentPanel = new Panel();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.SuspendLayout();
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
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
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
            // ProfiNetSlaveDeviceUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetSlaveDeviceUpdatePageForm";
            this.FormClosing += new FormClosingEventHandler(this.ProfiNetSlaveDeviceUpdatePageForm_FormClosing);
            this.Load += new EventHandler(this.ProfiNetSlaveDeviceUpdatePageForm_Load);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Edits a PROFINET controller in a dialog. The controller JToken placed in Tag is handed to an
 * injected page control, which renders the fields and, on OK, turns them into a request for the
 * business update endpoint. Load runs RenderUI, which docks the page control and pushes the form
 * on the GUI stack. FormClosed runs CloseUI, which closes the page control, pops the stack and
 * drops the injected references. Both OK and Cancel end in Close, so the pop happens on either
 * button.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET主控制器修改视图表单
    /// </summary>
    [AppUI(Name = "ProfiNetCPUUpdatePageForm", Type = typeof(ProfiNetCPUUpdatePageForm))]
    public class ProfiNetCPUUpdatePageForm : System.Windows.Forms.Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端资源
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// GUI堆栈资源
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("ProfiNetCPUUpdatePageControl")]
        public ProfiNetCPUUpdatePageControl PageControl;

        /// <summary>
        /// Guards okBtn_Click against running again while a save is in progress; every exit path of
        /// that handler clears it.
        /// </summary>
        private bool ShieldEvent;

        private IContainer components = null;

        private Panel buttonPanel;
        private TableLayoutPanel topTPL;
        private Panel contentPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;

        public ProfiNetCPUUpdatePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 渲染视图
        /// </summary>
        public void RenderUI()
        {
            JToken cpuJToken = this.Tag as JToken;
            // Without a JToken in Tag the content panel stays empty, but the form is still pushed
            // on the GUI stack, so the pop in CloseUI stays paired with it.
            if (cpuJToken != null)
            {
                //悬挂UI
                PageControl.Tag = cpuJToken;
                //渲染UI
                PageControl.RenderUI();
                PageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.contentPanel.Controls.Add(PageControl);
            }
            //悬挂GUI
            GUIStack.Push(this);
        }

        /// <summary>
        /// 移除视图
        /// </summary>
        public void CloseUI()
        {
            //关闭UI
            if (PageControl != null)
            {
                PageControl.CloseUI();
                // Nulling the references makes a second CloseUI call do nothing, so the page
                // control is closed and the stack popped only once.
                PageControl = null;
            }
            //关闭GUI
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            ServerClient = null;
        }

        private void ProfiNetCPUUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetCPUUpdatePageForm_FormClosed(object sender, FormClosedEventArgs e)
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
            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken == null)
            {
                ShieldEvent = false;
                return;
            }
            // A null from Check leaves the form open and clears the guard, so OK can be pressed
            // again.
            JToken requestJToken = PageControl.Check();
            if (requestJToken == null)
            {
                ShieldEvent = false;
                return;
            }
            log.Debug("调用业务模块修改PROFINET控制器设备");
            ServerClient.CreateRequest("/Business/ProfiNet/UpdateCPU", requestJToken)
                .Success(delegate (Object _)
                {
                    log.Debug("业务模块成功修改PROFINET控制器设备");

                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "业务模块未能成功修改PROFINET控制器设备");
                    MessageBox.Show("修改PROFINET控制器设备失败：" + ex.Message);
                })
                .Request();
            // Closes without waiting for the result; a failed update is logged and shown to the user.
            Close();
            ShieldEvent = false;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
           // Closing raises FormClosed, so CloseUI still runs and pops the GUI stack, and no
           // request is sent.
           Close();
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
        /// Sizes and texts come from the form's resources, and the button table puts OK in column 1
        /// and Cancel in column 3. The Load and FormClosed handlers wired at the end tie RenderUI
        /// and CloseUI to the form's lifetime.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetCPUUpdatePageForm));
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.topTPL = new TableLayoutPanel();
            this.contentPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topTPL.SuspendLayout();
            this.SuspendLayout();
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
            // topTPL
            // 
            resources.ApplyResources(this.topTPL, "topTPL");
            this.topTPL.Controls.Add(this.contentPanel, 1, 1);
            this.topTPL.Name = "topTPL";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetCPUUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.topTPL);
            this.Controls.Add(this.buttonPanel);
            this.Name = "ProfiNetCPUUpdatePageForm";
            this.FormClosed += new FormClosedEventHandler(this.ProfiNetCPUUpdatePageForm_FormClosed);
            this.Load += new EventHandler(this.ProfiNetCPUUpdatePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topTPL.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

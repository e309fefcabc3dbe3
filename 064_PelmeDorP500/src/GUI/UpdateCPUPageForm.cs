/*
 * Modal dialog for editing a CPU record taken from its Tag JToken. On Load, RenderUI embeds the
 * injected PageControl in markPanel and pushes the form onto GUIStack. The OK button asks
 * PageControl.Check for the edited JToken and sends it to /CPU/UpdateCPU. Every close path goes
 * through FormClosing, which calls CloseUI to pop the stack and release the injected parts.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateCPUPageForm", Type = typeof(UpdateCPUPageForm))]
    public class UpdateCPUPageForm : Form, IAppUI
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端实例
        /// </summary>
		[AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        /// <summary>
        /// GUI堆栈
        /// </summary>
		[AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// 编辑界面
        /// </summary>
		[AppResource("UpdateCPUPageControl")]
        public UpdateCPUPageControl PageControl;
        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        private System.ComponentModel.IContainer components = null;
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
        private TableLayoutPanel conentTLP;
        private Panel markPanel;

        /// <summary>
        /// 构造方法
        /// </summary>
        public UpdateCPUPageForm()
        {
            InitializeComponent();
        }



        #region 接口IAppUIRender的方法

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // The page control is embedded only when the Tag is a JToken, but the push below
            // happens either way, so the Pop in CloseUI always has a matching entry.
            JToken portJToken = this.Tag as JToken;
            if (portJToken != null)
            {
                PageControl.Tag = portJToken;
                PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(PageControl);
            }
            //入栈
            this.GUIStack.Push(this);
        }

        #endregion 接口IAppUIRender的方法

        #region 接口IAppUICloser的方法

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // CloseUI runs from FormClosing, so closing via Cancel, a successful update or the
            // window's close box each pops the stack exactly once per Load.
            PageControl.CloseUI();
            PageControl = null;
            //出栈
            this.GUIStack.Pop();
            this.GUIStack = null;
            this.ServerClient = null;
        }
        #endregion 接口IAppUICloser的方法

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateControllerDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateControllerDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// 取消按钮的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 修改按钮的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改控制器设备的按钮的点击事件...");
            // The guard keeps a second OK click from starting another update while this one is
            // being handled.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // A null result from Check means nothing is sent and the dialog stays open as it
                // is.
                JToken cpuJToken = PageControl.Check();
                if (cpuJToken != null)
                {
                    log.Debug("调用数据库模块修改控制器设备");
                    ServerClient
                        .CreateRequest("/CPU/UpdateCPU", cpuJToken)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改控制器设备");
                            // Close here raises FormClosing, and CloseUI then nulls PageControl
                            // and ServerClient; the rest of okBtn_Click only resets the guard and
                            // logs, so it touches neither field.
                            this.Close();
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功修改控制器设备");
                            MessageBox.Show(this, "数据库模块未能成功修改控制器设备", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        })
                        .Request();

                    // The form closes only when the update succeeds. A failed update is logged
                    // and reported to the user, and the dialog stays open.
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: sizes and text come from the form's resources, OK and Cancel sit in
        /// columns 1 and 3 of buttonTLP, and markPanel is the cell at column 1, row 1 of conentTLP
        /// that RenderUI fills.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCPUPageForm));
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.conentTLP = new TableLayoutPanel();
            this.markPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.conentTLP.SuspendLayout();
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
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.conentTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // conentTLP
            // 
            resources.ApplyResources(this.conentTLP, "conentTLP");
            this.conentTLP.Controls.Add(this.markPanel, 1, 1);
            this.conentTLP.Name = "conentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // UpdateCPUPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdateCPUPageForm";
            this.FormClosing += new FormClosingEventHandler(this.UpdateControllerDevicePageForm_FormClosing);
            this.Load += new EventHandler(this.UpdateControllerDevicePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.conentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

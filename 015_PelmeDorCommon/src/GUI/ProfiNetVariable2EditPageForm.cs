/*
 * A dialog that hosts the injected variable table control and saves its OPC flags. On Load it
 * passes its own Tag JToken to the control, renders it and docks it into contentPanel. OK sends
 * the control's Check result to the business update endpoint and closes. Closing the form by any
 * route runs CloseUI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{

    /// <summary>
    /// PROFINET变量编辑页面
    /// 父UI类型 : PROFINET变量编辑框容器
    /// 是否必要 : 必要
    /// 唯一类型 : 全局(Global)
    /// 作用范围 : PROFINET变量编辑框容器
    /// UI 名称 : ProfiNetVariable2EditPageForm
    /// UI 类型 : ProfiNetVariable2EditPageForm
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariable2EditPageForm", Type = typeof(ProfiNetVariable2EditPageForm))]
    public class ProfiNetVariable2EditPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {

        // 日志对象
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件桥(服务端客户端)
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET变量编辑页面
        /// </summary>
        [AppResource("ProfiNetVariable2EditPageControl")]
        public ProfiNetVariable2EditPageControl PageControl;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        bool ShieldEvent = false;

        // 渲染本Ui
        public void RenderUI()
        {
            // The Tag must already hold the device JToken when Load fires; with no Tag,
            // contentPanel stays empty.
            ShieldEvent = true;

            JToken jToken = this.Tag as JToken;
            if (jToken == null)
            {
                // 如果传入的数据为空，那么就无需显示windows窗口
                ShieldEvent = false;
                return;
            }

            // Tag has to be set before RenderUI, because the control reads the device Id from its
            // own Tag.
            PageControl.Tag = jToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            // Only the form's server client is released; the hosted control keeps its own
            // resources until its CloseUI is called.
            this.ServerClient = null;
        }

        public ProfiNetVariable2EditPageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetVariableEditPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetVariableEditPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Ignores clicks that arrive while a previous OK is still being handled.
            if (ShieldEvent)
            {
                return;
            }
            else
            {
                ShieldEvent = true;

                // The form closes only when Check returns a non-empty array. If it returns null,
                // the dialog stays open and nothing is sent.
                JArray arr = PageControl.Check();
                if (arr != null)
                {
                    if (arr.Count > 0)
                    {
                        log.Debug("调用业务模块修改PROFINET变量列表");
                        // The form closes right after Request returns, whether the Success or the
                        // Error callback ran; a failed update is only logged.
                        ServerClient.CreateRequest("/Business/ProfiNet/UpdateVariableList", arr)
                            .Success((_) =>
                            {
                                log.Debug("业务模块成功修改PROFINET变量列表");
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功修改PROFINET变量列表");
                            })
                            .Request();

                        // 关闭窗口
                        this.Close();
                    }
                }

                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel contentTLP;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetVariable2EditPageForm));
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.contentTLP.Controls.Add(this.contentPanel, 0, 0);
            this.contentTLP.Name = "contentTLP";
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
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetVariable2EditPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "ProfiNetVariable2EditPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfiNetVariableEditPageForm_FormClosing);
            this.Load += new System.EventHandler(this.ProfiNetVariableEditPageForm_Load);
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

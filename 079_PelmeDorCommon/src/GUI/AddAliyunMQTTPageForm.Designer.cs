using System;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 添加阿里云MQTT页面窗体
    /// </summary>
    [AppUI(Name = "AddAliyunMQTTPageForm", Type = typeof(AddAliyunMQTTPageForm))]
    public class AddAliyunMQTTPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志管理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 客户端事件服务
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI控件栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// GUI页面控件
        /// </summary>
        [AppResource("UpdateAliyunMQTTProtocolPageControl")]
        public UpdateAliyunMQTTProtocolPageControl PageControl = null;


        /// <summary>
        /// 屏蔽事件标志
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 按钮面板
        /// </summary>
        private Panel buttonPanel;

        /// <summary>
        /// 按钮表格布局面板
        /// </summary>
        private TableLayoutPanel buttonTLP;

        /// <summary>
        /// 确定按钮
        /// </summary>
        private Button okBtn;

        /// <summary>
        /// 取消按钮
        /// </summary>
        private Button cancelBtn;

        /// <summary>
        /// 内容面板
        /// </summary>
        private Panel contentPanel;

        /// <summary>
        /// 内容表格布局面板
        /// </summary>
        private TableLayoutPanel contentTLP;

        /// <summary>
        /// 页面控件承载面板
        /// </summary>
        private Panel markPanel;

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            //从标签中获取阿里云MQTT视图
            JToken mqttJToken = Tag as JToken;
            if (mqttJToken != null) {
                //从阿里云MQTT视图中获取阿里云MQTT协议视图
                JToken protocolJToken = mqttJToken["Protocol"];
                if (protocolJToken != null) {
                    //设置阿里云MQTT协议页面控件的标签为阿里云MQTT协议视图
                    PageControl.Tag = protocolJToken;
                    //刷新阿里云MQTT协议页面控件
                    PageControl.RenderUI();
                    //将阿里云MQTT协议页面控件嵌入内容面板
                    PageControl.Dock = DockStyle.Fill;
                    markPanel.Controls.Add(PageControl);
                }
            }
            //将GUI控件推入GUI控件栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
            //如果页面控件不为空
            if (PageControl != null) {
                PageControl.CloseUI();
                PageControl = null;
            }
            //执行GUI控件栈的出栈
            if (GUIStack != null) {
                GUIStack.Pop();
                GUIStack = null;
            }
            //释放服务引用
            ServerClient = null;
        }

        /// <summary>
        /// 实例化
        /// </summary>
        public AddAliyunMQTTPageForm()
        {
            //初始化组件
            InitializeComponent();
        }

        /// <summary>
        /// 响应加载事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件数据</param>
        private void AddAliyunMQTTPageForm_Load(object sender, EventArgs e)
        {
            //渲染用户界面
            RenderUI();
        }

        /// <summary>
        /// 响应窗体关闭事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件数据</param>
        private void AddAliyunMQTTPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //关闭用户界面
            CloseUI();
        }

        /// <summary>
        /// 响应取消按钮点击事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件数据</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 响应添加按钮点击事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件数据</param>
        private void okBtn_Click(object sender, EventArgs e) {
            log.Debug("添加阿里云MQTT协议按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                {
                    //从标签中获取阿里云MQTT视图
                    JToken mqttJToken = Tag as JToken;
                    if (mqttJToken != null) {
                        //检查阿里云MQTT协议
                        JToken protocolJToken = PageControl.CheckProtocol();
                        if (protocolJToken != null) {
                            //设置阿里云MQTT视图的阿里云MQTT协议
                            mqttJToken["Protocol"] = protocolJToken;
                            //日志
                            log.Debug("调用业务模块添加阿里云MQTT");
                            //调用业务模块添加阿里云MQTT
                            string mqttId = null;
                            ServerClient.CreateRequest("/Business/MQTT/AddMQTT", mqttJToken).Success((object mqttIdObject) =>
                            {
                                log.Debug("业务模块成功添加阿里云MQTT");
                                mqttId = mqttIdObject as string;
                            }).Error((System.Exception ex) => {
                                log.Error(ex, "业务模块未能成功添加阿里云MQTT");
                            }).Request();
                            if (string.IsNullOrEmpty(mqttId))
                            {
                                log.Error("无法添加阿里云MQTT");
                            }
                            else
                            {
                                //关闭添加阿里云MQTT页面窗体
                                Close();
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddAliyunMQTTPageForm));
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.markPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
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
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentTLP);
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // AddAliyunMQTTPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddAliyunMQTTPageForm";
            this.FormClosing += new FormClosingEventHandler(this.AddAliyunMQTTPageForm_FormClosing);
            this.Load += new EventHandler(this.AddAliyunMQTTPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

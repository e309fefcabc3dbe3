/*
 * Dialog for adding a Sytavik MQTT entry. On load it takes the MQTT JSON from Tag, blanks the
 * credential and certificate fields of its Protocol object, turns on AutoGetAddress, and places
 * the injected protocol page control on the form to edit that object. On OK, the page control
 * validates the protocol and the result is written back into the Tag object. A background thread
 * then sends it to the add-MQTT request, and a non-empty returned id closes the form through the
 * root GUI's Invoke. Load pushes the form onto the GUI stack and FormClosing pops it, so each
 * shown form passes through both events in that order.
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
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 协议的MQTT添加页签
    /// </summary>
    [AppUI(Name = "AddSytavikMQTTPageForm", Type = typeof(AddSytavikMQTTPageForm))]
    public class AddSytavikMQTTPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        // 事件服务器客户端
        [AppResource]
        public IEventServerClient ServerClient = null;

        // GUI堆栈
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        // 协议更新页控件
        [AppResource("UpdateSytavikMQTTProtocolPageControl")]
        public UpdateSytavikMQTTProtocolPageControl PageControl = null;

        // 事件屏蔽
        private bool ShieldEvent = false;

        /// <summary>
        /// Designer controls; markPanel sits at cell (1,1) of contentTLP and receives the page
        /// control in RenderUI.
        /// </summary>
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
        private TableLayoutPanel contentTLP;
        private Panel markPanel;

        private IContainer components = null;

        public AddSytavikMQTTPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Tag JSON is changed in place, so the caller's object loses any credential values it
        /// held. If Tag is not a JToken or has no Protocol, no editor is placed, but the form is
        /// still pushed.
        /// </summary>
        public void RenderUI()
        {
            if (Tag is JToken mqttJToken)
            {
                // 获取MQTT协议
                JToken protocolJToken = mqttJToken["Protocol"];

                if (protocolJToken != null)
                {
                    protocolJToken["UserName"] = null;
                    protocolJToken["Password"] = null;
                    protocolJToken["CAFile"] = null;
                    protocolJToken["CertFile"] = null;
                    protocolJToken["KeyFile"] = null;

                    protocolJToken["AutoGetAddress"] = true;

                    // 渲染菜单
                    PageControl.Tag = protocolJToken;
                    markPanel.Controls.Add(PageControl);
                }
            }
            // 将MQTT添加页添加到GUI堆栈头部
            GUIStack.Push(this);
        }

        /// <summary>
        /// Runs from FormClosing and nulls the injected fields, so nothing on this form may use
        /// ServerClient, GUIStack or PageControl afterwards. The Pop must come before GUIStack is
        /// cleared.
        /// </summary>
        public void CloseUI()
        {
            // 从GUI堆栈弹出MQTT添加页
            GUIStack.Pop();
            // 清除部件
            ServerClient = null;
            GUIStack = null;
            // 关闭页面控件
            PageControl.CloseUI();
            PageControl = null;
        }

        private void UpdateSytavikMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            // 渲染MQTT添加页
            RenderUI();
        }

        private void UpdateSytavikMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 关闭MQTT添加页
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // 关闭MQTT添加页
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加宏拓MQTT协议按钮点击事件...");
            // 判断是否已经点击过OK
            if (!ShieldEvent)
            {
                // ShieldEvent blocks re-entry while validation runs and, once the add request has
                // started, until the request fails.
                ShieldEvent = true;
                // 验证协议
                JToken protocolJToken = PageControl.CheckProtocol();
                // A null result from CheckProtocol leaves the Tag unchanged and falls through to
                // re-enable the button.
                if (protocolJToken != null )
                {
                    if (Tag is JToken mqttJToken)
                    {
                        // 设置MQTT协议数据
                        mqttJToken["Protocol"] = protocolJToken;
                        // 调用异步任务模块添加MQTT
                        log.Debug("调用异步任务模块添加宏拓MQTT");
                        // Local copies are taken because CloseUI nulls these fields, so the thread
                        // keeps usable references even if the form closes first.
                        var serverClient = ServerClient;
                        var rootGUI = GUIStack.RootGUI;
                        new Thread(() =>
                        {
                            string mqttId = null;
                            // mqttId is read only after Request() returns; if Error fires or the
                            // result is not a string, it stays null.
                            serverClient.CreateRequest("/Actuator/MQTT/Sytavik/AddMQTT", mqttJToken).Success(mqttIdObject =>
                            {
                                log.Debug("异步任务模块成功添加宏拓MQTT");
                                mqttId = mqttIdObject as string;

                            }).Error(ex =>
                            {
                                log.Error(ex, "异步任务模块未能成功添加宏拓MQTT");

                            }).Request();

                            // A null or empty id counts as failure: the flag is cleared so OK can
                            // be pressed again, and the form stays open.
                            if (mqttId == null || mqttId.Length < 1)
                            {
                                log.Error("无法添加宏拓MQTT");
                                ShieldEvent = false;
                            }
                            else
                            {
                                // 关闭添加页表单
                                rootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    this.Close();
                                }));
                            }

                        }).Start();
                        log.Debug("事件完成");
                        return;

                    }
                }
                // Reached when validation fails or Tag is not a JToken; clearing the flag lets the
                // user retry.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddSytavikMQTTPageForm));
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
            // AddSytavikMQTTPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddSytavikMQTTPageForm";
            this.FormClosing += new FormClosingEventHandler(this.UpdateSytavikMQTTProtocolPageForm_FormClosing);
            this.Load += new EventHandler(this.UpdateSytavikMQTTProtocolPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}

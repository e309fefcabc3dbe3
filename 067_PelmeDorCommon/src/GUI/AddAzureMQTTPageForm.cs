/*
 * Hosts the protocol editor in a dialog for adding an MQTT entry and sends the entry to the
 * backend. The caller puts the MQTT JToken in Tag. On Load, RenderUI hands that token's Protocol
 * subtree to the injected PageControl, docks the control in markPanel and pushes this form onto
 * GUIStack. OK asks PageControl.CheckProtocol for a checked copy, writes it back into Protocol and
 * posts the whole token to the AddMQTT path; the form closes only when a non-empty id comes back.
 * Any close runs CloseUI, which releases the control and pops the stack.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    ///     添加微软MQTT窗体
    /// </summary>
    [AppUI(Name = "AddAzureMQTTPageForm", Type = typeof(AddAzureMQTTPageForm))]
    public partial class AddAzureMQTTPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region 资源
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The window stack is shared with the editor control: this form is pushed in RenderUI and
        /// popped in CloseUI, so the push and the pop must stay paired.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("UpdateAzureMQTTProtocolPageControl")]
        public UpdateAzureMQTTProtocolPageControl PageControl;
        #endregion

        #region 成员
        /// <summary>
        /// Set while okBtn_Click runs, so a second click that arrives during the request returns at
        /// once; every exit path of that method sets it back to false.
        /// </summary>
        private Boolean ShieldEvent = false;
        #endregion

        #region IAppUIRender 成员
        /// <summary>
        ///     渲染UI
        /// </summary>
        public void RenderUI()
        {
            JToken mqtt = Tag as JToken;
            if (mqtt == null)
            {
                return;
            }

            // Without a Protocol key the editor control is never added, but the form is still
            // pushed onto GUIStack below.
            JToken protocol = mqtt["Protocol"];

            if(protocol != null)
            {
                // 设置协议页面
                PageControl.Tag = protocol;
                // 渲染页面
                PageControl.RenderUI();
                // 停靠
                PageControl.Dock = DockStyle.Fill;
                // 添加到窗体
                markPanel.Controls.Add(PageControl);
            }

            // Pushed last, after the control is in place, so this form is the entry Peek returns
            // while the dialog is open.
            GUIStack.Push(this);
        }
        #endregion

        #region IAppUICloser 成员
        /// <summary>
        ///     关闭UI回调
        /// </summary>
        public void CloseUI()
        {
            // The control is closed and released first, then the stack is popped; the null checks
            // make a repeated call skip what was already released.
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

            ServerClient = null;
        }
        #endregion

        /// <summary>
        ///     构造方法
        /// </summary>
        public AddAzureMQTTPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     加载窗体回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddAzureMQTTPageForm_Load(Object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        ///     关闭窗体处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddAzureMQTTPageForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        ///     取消按钮处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     添加微软MQTT协议按钮处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(Object sender, EventArgs e)
        {
            log.Debug("添加微软MQTT协议按钮点击事件...");
            if(ShieldEvent)
            {
                log.Debug("事件完成");
                return;
            }

            ShieldEvent = true;

            // 获取MQTT
            JToken mqtt = Tag as JToken;
            
            if (mqtt == null)
            {
                ShieldEvent = false;
                log.Debug("事件完成");
                return;
            }

            // 检查用户的输入
            JToken protocol = PageControl.CheckProtocol();
            if (protocol == null)
            {
                ShieldEvent = false;
                log.Debug("事件完成");
                return;
            }
            // 设置协议
            mqtt["Protocol"] = protocol;

            log.Debug("调用业务模块添加微软MQTT");
            // Stays null unless the Success callback has run and got a string by the time Request
            // returns; this value alone decides whether the form closes.
            String mqttId = null;
            // 向后台添加MQTT
            ServerClient.CreateRequest("/Business/MQTT/AddMQTT", mqtt)
                .Success((Object mqttIdObject) =>
                {
                    log.Debug("业务模块成功添加微软MQTT");
                    mqttId = mqttIdObject as String;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功添加微软MQTT");
                })
                .Request();

            if (String.IsNullOrEmpty(mqttId))
            {
                log.Error("无法添加微软MQTT");
            }
            else
            {
                Close();
            }

            ShieldEvent = false;

            log.Debug("事件完成");
        }
    }
}

/*
 * Shows the MQTT protocol of the record placed in Tag and saves edits to it. On load, RenderUI
 * sends the Tag's Id as a parent id to the business GetProtocolByParentId route, which returns a
 * decrypted password. It hands the result to PageControl inside markPanel and pushes the form on
 * GUIStack. OK sends PageControl.CheckProtocol() to the business UpdateProtocol route and closes
 * only on success. Every close runs CloseUI, which pops the stack and drops the injected
 * references, so RenderUI must have run first.
 */
using System;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 更新施耐德MQTT协议界面.
    /// </summary>
    [AppUI(Name = "UpdateZallanexMQTTProtocolPageForm", Type = typeof(UpdateZallanexMQTTProtocolPageForm))]
    public partial class UpdateZallanexMQTTProtocolPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 后台服务器连接.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 界面堆栈.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 施耐德MQTT协议界面控件.
        /// </summary>
        [AppResource("UpdateZallanexMQTTProtocolPageControl")]
        public UpdateZallanexMQTTProtocolPageControl PageControl;

        /// <summary>
        /// 构造函数.
        /// </summary>
        public UpdateZallanexMQTTProtocolPageForm()
        {
            InitializeComponent();
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set while okBtn_Click is working, so a second click during the same update does nothing.
        /// </summary>
        private bool ShieldEvent;

        void UpdateZallanexMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            // Rendering happens on Load, so Tag must be set before the form is shown.
            RenderUI();
        }

        /// <summary>
        /// 渲染控件.
        /// </summary>
        public void RenderUI()
        {
            // If Tag is not a JToken, nothing is fetched but the form is still pushed.
            JToken protocolJToken = this.Tag as JToken;
            if (protocolJToken != null)
            {
                // This Id is sent as the parent id, so Tag is the parent record and not the
                // protocol row itself.
                string protocolId = protocolJToken.Value<string>("Id");

                log.Debug("调用业务模块获取施耐德MQTT协议");
                JToken queriedProtocolJToken = null;
                ServerClient.CreateRequest("/Business/MQTT/Zallanex/GetProtocolByParentId", protocolId)
                .Success((protocolObject) =>
                {
                    log.Debug("业务模块成功获取施耐德MQTT协议");
                    queriedProtocolJToken = protocolObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取施耐德MQTT协议");
                })
                .Request();

                // On a failed fetch markPanel stays empty.
                if (queriedProtocolJToken != null)
                {
                    // Tag is set before RenderUI so the control can read the protocol while
                    // rendering.
                    PageControl.Tag = queriedProtocolJToken;
                    PageControl.RenderUI();
                    PageControl.Dock = DockStyle.Fill;
                    markPanel.Controls.Add(PageControl);
                }
            }

            // The push happens on every path, pairing with the single Pop in CloseUI.
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭控件.
        /// </summary>
        public void CloseUI()
        {
            GUIStack.Pop();
            ServerClient = null;
            GUIStack = null;
            // PageControl's own CloseUI runs before the reference is dropped.
            PageControl.CloseUI();
            PageControl = null;
        }

        void UpdateZallanexMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both button paths end in Close(), so this handler is the single route into CloseUI.
            CloseUI();
        }

        void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改施耐德MQTT协议按钮点击事件...");

            if (!ShieldEvent) {
                ShieldEvent = true;

                // A null result means nothing is sent and the form stays open.
                JToken protocolJToken = PageControl.CheckProtocol();
                if (protocolJToken != null)
                {
                    log.Debug("调用业务模块修改施耐德MQTT协议");
                    bool updated = false;
                    ServerClient.CreateRequest("/Business/MQTT/Zallanex/UpdateProtocol", protocolJToken)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功修改施耐德MQTT协议");
                        updated = true;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改施耐德MQTT协议");
                    })
                    .Request();

                    // Close runs only when the update succeeded; on failure the form stays open
                    // so the edits are kept.
                    if (updated)
                    {
                        Close();
                    }
                }

                // Cleared after both the success and failure paths, so the next click is handled
                // again.
                ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}

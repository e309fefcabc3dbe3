/*
 * Edits one MQTT protocol record. On Load it reads the parent's Id from the form's Tag, asks the
 * event server for that parent's protocol, hands the result to the embedded page control and
 * pushes itself onto the GUI stack. OK has the page control check the edits, sends the result to
 * the server and closes on success. Closing pops the stack and releases the injected resources.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateSytavikMQTTProtocolPageForm", Type = typeof(UpdateSytavikMQTTProtocolPageForm))]
    public partial class UpdateSytavikMQTTProtocolPageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These fields start null and are used without null checks, so they must be assigned
        /// before the Load event runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource("UpdateSytavikMQTTProtocolPageControl")]
        public UpdateSytavikMQTTProtocolPageControl PageControl = null;

        /// <summary>
        /// Stays true while an OK click is being handled, so a second click in that time is
        /// ignored.
        /// </summary>
        private bool ShieldEvent = false;

        public UpdateSytavikMQTTProtocolPageForm()
        {
            InitializeComponent();
        }

        #region IAppUI

        public void RenderUI()
        {
            // If Tag is not a JToken, no request is made and the page control is not added, but
            // the form is still pushed.
            JToken parentJToken = this.Tag as JToken;
            if (parentJToken != null)
            {
                string parentId = parentJToken.Value<string>("Id");

                log.Debug("调用业务模块获取示例厂商MQTT协议");
                JToken protocolJToken = null;
                this.ServerClient.CreateRequest("/Business/MQTT/Sytavik/GetProtocolByParentId", parentId)
                    .Success((protocolObject) =>
                    {
                        log.Debug("业务模块成功获取示例厂商MQTT协议");

                        protocolJToken = protocolObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功获取示例厂商MQTT协议");
                    })
                    .Request();

                // The result is only seen here if the Success callback has run by the time
                // Request() returns. On error it stays null and the content area stays empty.
                if (protocolJToken != null)
                {
                    this.PageControl.Tag = protocolJToken;
                    this.markPanel.Controls.Add(this.PageControl);
                }
            }

            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Pops the entry that RenderUI pushed, so Load and FormClosing pair these two calls.
            this.GUIStack.Pop();

            this.ServerClient = null;
            this.GUIStack = null;

            // This runs even when the control was never added to markPanel.
            this.PageControl.CloseUI();
            this.PageControl = null;
        }

        #endregion

        #region 事件注册

        private void UpdateSytavikMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateSytavikMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改示例厂商MQTT协议按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // A null result means the page control rejected the input, so nothing is sent and
                // the form stays open.
                JToken protocolJToken = this.PageControl.CheckProtocol();
                if(protocolJToken != null)
                {
                    log.Debug("调用业务模块修改示例厂商MQTT协议");
                    bool updated = false;
                    this.ServerClient.CreateRequest("/Business/MQTT/Sytavik/UpdateProtocol", protocolJToken)
                        .Success((_) =>
                        {
                            log.Debug("业务模块成功修改示例厂商MQTT协议");
                            updated = true;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改示例厂商MQTT协议");
                        })
                        .Request();

                    // Close runs only when the update succeeded; on failure the form stays open
                    // so the edits are kept.
                    if (updated)
                    {
                        Close();
                    }
                }

                // This is reached on every path through the guarded block, including rejected
                // input, so later clicks are handled again.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        #endregion
    }
}

/*
 * Shows an edit page for the Azure MQTT protocol of a parent record passed in the form's Tag. On
 * load, RenderUI fetches the protocol by that parent's Id, hands it to the injected page control
 * and pushes the form on the GUI stack. The OK button asks the page control for the edited values
 * and sends them to /MQTT/Azure/UpdateProtocol. Every way of closing raises FormClosing, whose
 * CloseUI releases the page control, pops the stack and drops the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(
        Name = "UpdateAzureMQTTProtocolPageForm",
        Type = typeof(UpdateAzureMQTTProtocolPageForm)
    )]
    public partial class UpdateAzureMQTTProtocolPageForm : Form,
        IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("UpdateAzureMQTTProtocolPageControl")]
        public UpdateAzureMQTTProtocolPageControl PageControl;

        /// <summary>
        /// Set while an OK click is being handled, so a repeated click during the request is
        /// ignored.
        /// </summary>
        private bool ShieldEvent = false;

        public UpdateAzureMQTTProtocolPageForm()
        {
            InitializeComponent();
        }

        private void UpdateAzureMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateAzureMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改微软MQTT协议按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // The Tag is checked only for presence; the values sent come from the page
                // control.
                JToken protocolParam = Tag as JToken;
                if (protocolParam != null)
                {
                    // A null result stops the update. Because the mapper matches rows by Id, the
                    // returned token must carry the protocol's Id for any row to change.
                    JToken protocolJToken = PageControl.CheckProtocol();
                    if(protocolJToken != null)
                    {
                        log.Debug("调用数据库模块修改微软MQTT协议");
                        bool updated = false;
                        ServerClient.CreateRequest(
                                    "/MQTT/Azure/UpdateProtocol",
                                    protocolJToken
                                    )
                                    .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功修改微软MQTT协议");
                                        updated = true;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功修改微软MQTT协议");
                                    })
                                    .Request();
                        // The form closes only when the update succeeded; on failure it stays
                        // open so the edits are kept.
                        if (updated)
                        {
                            Close();
                        }
                    }
                }

                // Cleared once the click is handled, so the next click is processed.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        public void RenderUI()
        {
            JToken protocolParam = Tag as JToken;
            if (null == protocolParam)
            {
                // Without a JToken in Tag, nothing is fetched and the form is not pushed on the
                // GUI stack.
                return;
            }

            // The Tag's Id is sent as the parent id, so Tag holds the parent record and not the
            // protocol itself.
            string protocolId = protocolParam.Value<string>("Id");

            log.Debug("调用数据库模块获取微软MQTT协议");
            JToken protocolJToken = null;
            ServerClient.CreateRequest(
                "/MQTT/Azure/GetProtocolByParentId",
                protocolId
                )
                .Success(protocolObject =>
                {
                    log.Debug("数据库模块成功获取微软MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取微软MQTT协议");
                })
                .Request();

            // When no protocol comes back, the page control is not added and the content area
            // stays empty, but the form is still pushed.
            if (protocolJToken != null)
            {
                PageControl.Tag = protocolJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Each reference is set to null after use, so a second CloseUI call does nothing.
            // Cancel and OK both close the form, raise FormClosing and reach this method.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            if (null != GUIStack)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            ServerClient = null;
        }
    }
}

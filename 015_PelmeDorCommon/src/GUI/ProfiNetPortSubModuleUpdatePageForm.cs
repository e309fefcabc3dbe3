/*
 * A dialog for editing a PROFINET port submodule. On Load, the JToken in Tag is handed to the
 * injected update page control, which is docked into the content panel, and the form is pushed on
 * GUIStack. OK sends the page control's checked result to the update-module request and closes the
 * form only on success. Closing by either button runs CloseUI through FormClosing, which closes
 * the page control and pops GUIStack.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetPortSubModuleUpdatePageForm", Type = typeof(ProfiNetPortSubModuleUpdatePageForm))]
    public partial class ProfiNetPortSubModuleUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("ProfiNetPortSubModuleUpdatePageControl")]
        public ProfiNetPortSubModuleUpdatePageControl PageControl;

        /// <summary>
        /// Set for the duration of okBtn_Click so that a nested click is ignored.
        /// </summary>
        private bool ShieldEvent;

        public ProfiNetPortSubModuleUpdatePageForm()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            if (this.Tag is JToken arg)
            {
                this.PageControl.Tag = arg;
                this.PageControl.RenderUI();

                this.PageControl.Dock = DockStyle.Fill;
                this.contentPanel.Controls.Add(this.PageControl);
            }

            // Pushed even when Tag holds no JToken, so the Pop in CloseUI stays balanced.
            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
            // The null checks make a repeated CloseUI harmless: the page control is closed and
            // GUIStack popped at most once.
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }


            ServerClient = null;
        }

        private void ProfiNetPortSubModuleUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetPortSubModuleUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // A null from Check means nothing is sent and the form stays open.
                JToken jToken = this.PageControl.Check();
                if(jToken != null)
                {
                    log.Debug("调用业务模块修改PROFINET端口子模块");

                    // Synchronous request. The form closes only when the update succeeded; a failure
                    // is logged and shown to the user.
                    bool updated = false;
                    this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/UpdateModule", jToken)
                        .Success((object _) =>
                        {
                            updated = true;
                            log.Debug("业务模块成功修改PROFINET端口子模块");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改PROFINET端口子模块");
                            MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        })
                        .Request();

                    if (updated)
                    {
                        // Close raises FormClosing, which runs CloseUI.
                        this.Close();
                    }
                }

                ShieldEvent = false;
            }

        }

        private void cancelBTn_Click(object sender, EventArgs e)
        {
            // Unlike OK, no request is made; FormClosing still runs CloseUI.
            this.Close();
        }
    }
}

/*
 * Edit dialog for one controller device. On load it fetches the current record by the Id in Tag,
 * hands it to an injected CPUUpdatePageControl placed in the center panel, and on save sends the
 * control's validated token to the update service. ShieldEvent blocks the save handler while
 * rendering or while a save is running. RenderUI pushes the form onto the GUI stack, and CloseUI,
 * run from FormClosing, pops it and releases the control.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using Mimevan.Tools.App.Local;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.GUI
{
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = "CPUUpdatePageForm", Type = typeof(CPUUpdatePageForm))]
    public partial class CPUUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("CPUUpdatePageControl")]
        public CPUUpdatePageControl PageControl;
        /// <summary>
        /// True while RenderUI or saveBtn_Click is working, so save clicks arriving then are
        /// ignored.
        /// </summary>
        private bool ShieldEvent;

        public void RenderUI()
        {
            ShieldEvent = true;
            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                var id = deviceJToken.Value<string>("Id");

                log.Debug("调用数据库模块获取控制器设备");
                // Cleared before the request so that a failed lookup leaves it null and the
                // control is not shown with the stale input token.
                deviceJToken = null;
                ServerClient
                    .CreateRequest("/CPU/GetDevice", id)
                    .Success(deviceObject =>
                    {
                        log.Debug("数据库模块成功获取控制器设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备");
                    })
                    .Request();
                // This is checked right after Request() returns, so the control is only added if
                // the Success callback has set the token by then.
                if (deviceJToken != null)
                {
                    // The fetched record replaces Tag on both the form and the control, so Check
                    // reads its Id from the stored device.
                    Tag = deviceJToken;
                    PageControl.Tag = deviceJToken;
                    PageControl.RenderUI();
                    PageControl.Dock = DockStyle.Fill;
                    centerPanel.Controls.Add(PageControl);
                }
            }

            ShieldEvent = false;
            GUIStack.Push(this);
        }

        /// <summary>
        /// Each resource is nulled after use, so a second call neither closes the control again nor
        /// pops the stack twice.
        /// </summary>
        public void CloseUI()
        {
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

        public CPUUpdatePageForm()
        {
            InitializeComponent();
        }

        private void CPUUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void CPUUpdaetPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                // A null result means the Tag was missing or validation failed, with the user
                // already told in the input cases; nothing is sent and the form stays open.
                var paramsJToken = PageControl.Check();
                if (paramsJToken != null)
                {
                    log.Debug("调用业务模块修改控制器设备");
                    ServerClient
                        .CreateRequest("/Business/CPU/UpdateDevice", paramsJToken)
                        .Success(_ =>
                        {
                            log.Debug("业务模块成功修改控制器设备");
                            Close();
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功修改控制器设备");
                            MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${P600.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        })
                        .Request();
                    // The form closes only after a successful request; a failure is shown to the
                    // user and the form stays open with the edits.
                }
            }

            ShieldEvent = false;
        }
    }
}

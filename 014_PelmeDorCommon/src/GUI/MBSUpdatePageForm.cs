/*
 * Hosts a page control inside a dialog form and sends the control's checked input as an update
 * request. Load calls RenderUI, which hands the form's Tag to the page control, docks it into
 * markPanel and pushes the form onto the GUI stack. FormClosing calls CloseUI, which closes the
 * page control and pops the stack. The OK button asks the page control for checked input and
 * closes the form only when the update request reports success.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSUpdatePageForm", Type = typeof(MBSUpdatePageForm))]
    public partial class MBSUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ===== AppUI ============

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("MBSUpdatePageControl")]
        public MBSUpdatePageControl PageControl;

        public void RenderUI()
        {

            // A Tag that is not a JToken leaves markPanel empty, but the form is still pushed onto
            // the stack, so the pop in CloseUI stays balanced.
            if (Tag is JToken pageJToken)
            {
                PageControl.Tag = pageJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Each reference is cleared after use, so a second CloseUI call neither closes the
            // page control again nor pops the stack twice.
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

        private bool ShieldEvent;

        public MBSUpdatePageForm()
        {
            InitializeComponent();
        }

        private void MBSUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void MBSUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // While the flag is set, a click that arrives before this handler has finished does
            // nothing.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Check returns null when input is rejected; the form then stays open and no
                // request is sent.
                if (PageControl.Check() is JToken param)
                {
                    log.Debug("调用业务模块修改MBS配置");
                    bool updated = false;
                    ServerClient.CreateRequest("/Business/MBS/UpdateMBS", param)
                        .Success((_) =>
                        {
                            log.Debug("业务模块成功修改MBS配置");
                            updated = true;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改MBS配置");
                            MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${MBS.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }).Request();

                    // The form closes after the request call returns, only if Success ran.
                    if (updated)
                    {
                        Close();
                    }
                }

                ShieldEvent = false;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

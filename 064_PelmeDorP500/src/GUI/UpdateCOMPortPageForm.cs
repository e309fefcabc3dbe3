/*
 * Hosts UpdateCOMPortPageControl in a dialog and sends its result to the business module. RenderUI
 * passes the port JToken from the form's Tag to the control and docks it into markPanel, after
 * which the control loads its own lists. OK asks the control to Check its input and, when that
 * returns a token, sends it to /Business/COM/UpdatePort, closing the form on success. Closing the
 * form by any route calls CloseUI, which also closes the control.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateCOMPortPageForm", Type = typeof(UpdateCOMPortPageForm))]
    public partial class UpdateCOMPortPageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        /// Injected instance that RenderUI docks into markPanel; CloseUI sets it to null, so this
        /// form cannot show it again.
        /// </summary>
        [AppResource("UpdateCOMPortPageControl")] public UpdateCOMPortPageControl PageControl;

        /// <summary>
        /// Set while OK is handled, so a second click during the request is ignored.
        /// </summary>
        private bool ShieldEvent;

        public void RenderUI()
        {
            JToken comPortJToken = this.Tag as JToken;
            // With no JToken in Tag, the control is never added and the dialog shows only its
            // buttons.
            if(comPortJToken != null)
            {
                // Tag is set before the control is added, because the control's Load handler
                // renders from it.
                this.PageControl.Tag  = comPortJToken;
                this.PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(this.PageControl);
            }
        }

        public void CloseUI()
        {
            this.PageControl.CloseUI();
            this.PageControl    = null;
            this.ServerClient   = null;
        }


        public UpdateCOMPortPageForm()
        {
            InitializeComponent();
        }

        private void UpdateCOMPortPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void UpdateCOMPortPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for OK, Cancel and the window close box alike, so the control's resources are
            // released on every close.
            this.CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The form closes once the request has succeeded; a failure is logged and shown, and the
        /// form stays open. When Check returns null, the form stays open for the user to correct
        /// the input.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if(!ShieldEvent)
            {
                ShieldEvent = true;
                JToken comPortJToken = this.PageControl.Check();

                if(comPortJToken != null)
                {
                    //调用业务模块修改串行端口
                    log.Debug("调用业务模块修改串行端口");
                    this.ServerClient.CreateRequest("/Business/COM/UpdatePort", comPortJToken)
                                    .Success(delegate(object _)
                                    {
                                        log.Debug("业务模块成功修改串行端口");
                                        // Closing here raises FormClosing, which calls CloseUI
                                        // while this click handler is still running.
                                        this.Close();
                                    })
                                    .Error(delegate(Exception ex)
                                    {
                                        log.Error(ex, "业务模块未能成功修改串行端口");
                                        MessageBox.Show(this, "修改串行端口失败", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    })
                                    .Request();
                }
                ShieldEvent = false;
            }
        }
    }
}

/*
 * A modal dialog that hosts a TSPageControl for changing an existing simulator and sends the
 * result to /Simulator/Update. It follows the add dialog's layout but does not touch the GUI stack
 * and sends its request on the UI thread. Load calls RenderUI, which docks the page control when
 * Tag holds a JToken, and FormClosing calls CloseUI to release it. TSTreeNode sets Tag to the
 * node's simulator data before calling ShowDialog.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.Simulation.GUI {
    [AppUI(Name = "EditTSPageForm", Type = typeof(EditTSPageForm))]
    public partial class EditTSPageForm : Form, IAppUI, IAppUIRender, IAppUICloser {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TSPageControl")]
        public TSPageControl PageControl;

        private bool ShieldEvent;

        public void RenderUI() {
            JToken pageJToken = this.Tag as JToken;
            if (pageJToken != null) {
                this.PageControl.Tag = pageJToken;
                this.PageControl.Dock = DockStyle.Fill;
                this.contentPanel.Controls.Add(this.PageControl);
            }
        }

        /// <summary>
        /// Called from FormClosing; nulling the fields makes a repeated call harmless.
        /// </summary>
        public void CloseUI() {
            this.ServerClient = null;
            if (this.PageControl != null) {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
        }

        public EditTSPageForm() {
            InitializeComponent();
        }

        private void EditTSPageForm_Load(object sender, EventArgs e) {
            this.RenderUI();
        }

        private void EditTSPageForm_FormClosing(object sender, FormClosingEventArgs e) {
            this.CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e) {
            log.Debug("确定按钮点击事件...");
            if (!ShieldEvent) {
                this.ShieldEvent = true;
                JToken pageJToken = this.Tag as JToken;
                if (pageJToken != null) {
                    pageJToken = null;
                    // A null result from Check leaves the dialog open and sends nothing.
                    pageJToken = this.PageControl.Check();
                    if (pageJToken != null) {
                        log.Debug("调用数据库模块模块修改模拟器");
                        // The request is made directly on the UI thread and Close follows it, so
                        // the dialog stays open until Request returns; the outcome is only logged
                        // and never shown to the user.
                        this.ServerClient.CreateRequest("/Simulator/Update", pageJToken)
                        .Success(delegate (object _) {
                            log.Debug("数据库模块模成功修改模拟器");
                        })
                        .Error(delegate (Exception ex) {
                            log.Error(ex, "数据库模块模块未能成功修改模拟器");
                        })
                        .Request();
                        this.Close();
                    }
                }
                this.ShieldEvent = false;
            }
            log.Debug("添加完成");
        }

        private void cancelBtn_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}

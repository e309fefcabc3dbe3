/*
 * A modal dialog that hosts a TSPageControl for entering a new simulator and sends the entered
 * data to /Actuator/AddSimulator. Load calls RenderUI, which docks the injected page control into
 * contentPanel when Tag holds a JToken and pushes the form onto the GUI stack. FormClosing calls
 * CloseUI, which pops that entry and releases the page control. The caller must set Tag before the
 * form loads, otherwise the content area stays empty and OK sends nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Simulation.GUI {
    [AppUI(Name = "AddTSPageForm", Type = typeof(AddTSPageForm))]
    public partial class AddTSPageForm : Form, IAppUI, IAppUIRender, IAppUICloser {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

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
            // Pushed even when Tag is not a JToken, so the Pop in CloseUI always has this entry to
            // remove; code such as TSTreeNode.ShowEditPage takes GUIStack.Peek() as the owner of
            // the dialogs it opens.
            this.GUIStack.Push(this);
        }

        public void CloseUI() {
            // Each field is nulled after release, so a repeated CloseUI call does nothing more.
            if (this.GUIStack != null) {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }
            this.ServerClient = null;
            if (this.PageControl != null) {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
        }

        public AddTSPageForm() {
            InitializeComponent();
        }

        private void AddTSPageForm_Load(object sender, EventArgs e) {
            this.RenderUI();
        }

        private void AddTSPageForm_FormClosing(object sender, FormClosingEventArgs e) {
            this.CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e) {
            log.Debug("添加按钮点击事件...");
            if (!ShieldEvent) {
                this.ShieldEvent = true;
                JToken pageJToken = this.Tag as JToken;
                if (pageJToken != null) {
                    pageJToken = null;
                    // Check on the page control supplies the data to send; a null result leaves
                    // the dialog open and sends nothing.
                    pageJToken = this.PageControl.Check();
                    if (pageJToken != null) {
                        log.Debug("调用异步任务模块添加模拟器");
                        // The request runs on a new thread so the UI thread is not blocked while
                        // it completes; the form closes only after Request returns, whether it
                        // succeeded or failed.
                        new Thread(() => {
                            this.ServerClient.CreateRequest("/Actuator/AddSimulator", pageJToken)
                            .Success(delegate (object _) {
                                log.Debug("异步任务模块成功添加模拟器");
                            })
                            .Error(delegate (Exception ex) {
                                log.Error(ex, "异步任务模块未能成功添加模拟器");
                            })
                            .Request();
                            // Close must run on the UI thread, so it is marshalled back with
                            // Invoke; closing raises FormClosing and with it CloseUI.
                            this.Invoke(new MethodInvoker(delegate () {
                                this.Close();
                            }));
                        }).Start();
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

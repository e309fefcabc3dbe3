/*
 * Form that hosts ProfiNetSubModuleUpdatePageControl for a sub module passed in Tag and sends the
 * edited values to the server. Load calls RenderUI, which hands Tag to PageControl, docks it and
 * pushes the form on GUIStack; FormClosing calls CloseUI, which undoes both. OK sends the result
 * of PageControl.Check() on a worker thread and then closes the form whether or not the request
 * succeeded.
 */
namespace PelmeDor.Common.GUI
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using NLog;
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;
    using Newtonsoft.Json.Linq;
    using TorvoLin;

    [ToolboxItem(false)]
    [Obsolete]
    [AppUI(
       Name = nameof(ProfiNetSubModuleUpdatePageForm),
       Type = typeof(ProfiNetSubModuleUpdatePageForm)
    )]
    public partial class ProfiNetSubModuleUpdatePageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Blocks a second OK while a request is running; on that path it is never cleared, because
        /// the form closes afterwards.
        /// </summary>
        private bool ShieldEvent;

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource(nameof(ProfiNetSubModuleUpdatePageControl))]
        public ProfiNetSubModuleUpdatePageControl PageControl;

        public void RenderUI()
        {
            // Without a JToken Tag the content panel stays empty, but the form is still pushed.
            if (Tag is JToken moduleJToken)
            {
                PageControl.Tag = moduleJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                this.contentPanel.Controls.Add(PageControl);
            }

            // 将当前窗体压栈。
            GUIStack.Push(this);
        }

        /// <summary>
        /// Runs from FormClosing; each field is nulled after use, so a second call skips it.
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

        public ProfiNetSubModuleUpdatePageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetSubModuleUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetSubModuleUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // 检查页面输入项。
                JToken updateModuleParam = PageControl.Check();

                if (updateModuleParam != null)
                {
                    log.Debug("调用异步任务模块修改PROFINET子模块");
                    // ServerClient is copied into a local because CloseUI nulls the field when the
                    // form closes, and that can happen while the thread is still running.
                    IEventServerClient serverClient = ServerClient;
                    new Thread(() =>
                    {
                        serverClient.CreateRequest("/Actuator/ProfiNet/Sub/UpdateModule", updateModuleParam)
                            .Success((Object _) =>
                            {
                                log.Debug("异步任务模块成功修改PROFINET子模块");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, $"异步任务模块未能成功修改PROFINET子模块");
                            })
                            .Request();
                        // The two catches cover a form that is already disposed or has no handle
                        // when the request returns; in that case there is nothing left to close.
                        try
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                Close();
                            }));
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }).Start();
                }
                    
                else
                {
                    ShieldEvent = false;
                }
            }
        }

        private void cancelBTn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

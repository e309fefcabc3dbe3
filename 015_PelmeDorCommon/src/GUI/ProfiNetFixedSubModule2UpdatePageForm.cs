/*
 * Dialog that hosts an injected page control and runs that control's UpdateModule as a background
 * task. On Load, RenderUI hands the form's Tag JToken to the page control, docks the control into
 * contentPanel and pushes the form onto the GUI stack. Closing runs CloseUI, which releases the
 * page control and pops the stack, so each push is paired with one pop. OK starts a worker thread
 * that opens a task instance with a waiting box, calls UpdateModule under the task lock and sets
 * DialogResult.OK on success. Cancel just closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetFixedSubModule2UpdatePageForm", Type = typeof(ProfiNetFixedSubModule2UpdatePageForm))]
    public partial class ProfiNetFixedSubModule2UpdatePageForm : Form,
        IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region [AppResourceAttribute]
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Supplied through the resource attribute; CloseUI sets it to null, so code that may run
        /// after the form closes reads it into a local and checks it first.
        /// </summary>
        [AppResourceAttribute("ProfiNetFixedSubModule2UpdatePageControl")]
        public ProfiNetFixedSubModule2UpdatePageControl PageControl;
        #endregion

        #region 私有变量
        /// <summary>
        /// Re-entry guard for the OK button, read and written both by the UI thread and by the
        /// update thread.
        /// </summary>
        private bool ShieldEvent;

        #endregion

        #region 操作接口
        /// <summary>
        /// Without a JToken in Tag the page control is never added, but the form is still pushed,
        /// so the Pop in CloseUI stays balanced.
        /// </summary>
        public void RenderUI()
        {
            if (this.Tag is JToken jToken)
            {
                this.PageControl.Tag = jToken;
                this.PageControl.RenderUI();

                this.PageControl.Margin = new Padding() { All = 0 };
                this.PageControl.Dock = DockStyle.Fill;
                this.contentPanel.Controls.Add(this.PageControl);
            }
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// Runs from FormClosing; each reference is nulled after release, so a second call neither
        /// closes the page control again nor pops the stack twice.
        /// </summary>
        public void CloseUI()
        {
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }
            this.ServerClient = null;
        }
        #endregion

        public ProfiNetFixedSubModule2UpdatePageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetFixedSubModule2UpdatePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void ProfiNetFixedSubModule2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// If the flag is already set, thread stays null and the click does nothing.
        /// </summary>
        private void okBtn_Click(object sender, System.EventArgs e)
        {
            System.Threading.Thread thread = null;
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // The task and UpdateModule run on a separate thread. Anything that touches the
                // form from there must go through Invoke, as closing does below.
                thread = new System.Threading.Thread(() =>
                {
                    if (!this.ShieldEvent)
                    {
                        this.ShieldEvent = true;
                        // The task instance gets a UI worker, which creates
                        // ProfiNetSubModuleUpdateTaskPage, and a main worker, and it is started
                        // before its lock is fetched.
                        var instance = new TTInstanceImpl();
                        ITTUIWorker ttuiWorker = new TTUIWorkerImpl()
                        {
                            OnCreateUI = () => new ProfiNetSubModuleUpdateTaskPage(),
                        };
                        instance.AddObject(ttuiWorker);
                        var ttmainWorker = new TTMainWorkerImpl();
                        instance.AddObject(ttmainWorker);
                        instance.Run();
                        var objectLock = TTLockHelper.GetTaskLock(instance);
                        // With no task lock the task is shut down and the guard is reset, so OK
                        // can be pressed again.
                        if (objectLock == null)
                        {
                            instance.Shutdown();
                            this.ShieldEvent = false;
                            return;
                        }
                        lock (objectLock)
                        {
                            var pageControl = this.PageControl;
                            // A null page control, as after CloseUI, counts as a failed update,
                            // and the dialog stays open.
                            bool isOK = pageControl != null && pageControl.UpdateModule();
                            if (isOK)
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    // Close() is ignored (Mono) while the task's modal waiting box disables
                                    // the form; setting the result ends the dialog all the same.
                                    this.DialogResult = DialogResult.OK;
                                }));
                            }
                            // The task is told to stop whether the update succeeded or not.
                            instance.UpdateStatus("Stop");
                        }
                        this.ShieldEvent = false;
                    }
                });
                // Cleared before Start, so the worker's own check passes; the worker then holds
                // the flag until the update finishes, and clicks in that time are ignored.
                this.ShieldEvent = false;
            }
            thread?.Start();
        }

        /// <summary>
        /// Close raises FormClosing, which runs CloseUI.
        /// </summary>
        private void cancelBTn_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}

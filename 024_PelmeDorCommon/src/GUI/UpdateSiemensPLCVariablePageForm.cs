/*
 * Dialog that hosts the edit control and saves its result. On Load, RenderUI hands Tag to the
 * control, docks it into markPanel and pushes the form onto GUIStack; closing the form calls
 * CloseUI, which closes the control and pops the stack. OK runs the control's CheckVariable and
 * asks the server whether the update is allowed. Only then does it send the update from a worker
 * thread, whose result is handed back to the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateSiemensPLCVariablePageForm", Type = typeof(UpdateSiemensPLCVariablePageForm))]
    public partial class UpdateSiemensPLCVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// The edit control docked inside markPanel; RenderUI adds it only when Tag holds a
        /// variable.
        /// </summary>
        [AppResource("UpdateSiemensPLCVariablePageControl")]
        public UpdateSiemensPLCVariablePageControl PageControl;

        /// <summary>
        /// Blocks a second OK click while the first is being handled; it is cleared as soon as the
        /// update thread has been started, not when the update ends.
        /// </summary>
        private bool ShieldEvent = false;

        public UpdateSiemensPLCVariablePageForm()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            JToken updateJToken = Tag as JToken;
            if (updateJToken != null)
            {
                PageControl.Tag = updateJToken;
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            // Pushed whether or not Tag is set, to match the Pop in CloseUI; the control's message
            // boxes are owned by this top entry.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // The control is closed first, and the form is popped before its own GUIStack
            // reference is cleared, so Pop runs on a live stack.
            PageControl.CloseUI();
            PageControl = null;
            GUIStack.Pop();
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        private void UpdateSiemensPLCVariablePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateSiemensPLCVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改西门子PLC变量的按钮的点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Null means the control has already shown a warning, so nothing is sent.
                JToken variableJToken = PageControl.CheckVariable();
                if (variableJToken != null)
                {
                    log.Debug("调用业务模块检查是否能够修改西门子PLC变量");
                    // Starts as false, so if the request fails or its callbacks have not run, the
                    // update does not go ahead.
                    bool check = false;
                    ServerClient.CreateRequest("/Business/PLC/Siemens/CheckUpdateVariable", variableJToken)
                    .Success((checkObject) =>
                    {
                        log.Debug("业务模块成功检查是否能够修改西门子PLC变量");
                        check = (bool)checkObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功检查是否能够修改西门子PLC变量");
                    })
                    .Request();
                    if (check)
                    {
                        log.Debug("调用异步任务模块修改西门子PLC变量");
                        // Copied to a local because CloseUI sets the field to null; the worker
                        // thread still needs the stack to reach the root GUI after the form may
                        // have closed.
                        TorvoLin.IGUIStack guiStack = GUIStack;
                        Thread updateVariableThread = new Thread(
                            new ThreadStart(
                                delegate
                                {
                                    // Stays null on success; the Error callback puts the exception
                                    // message here.
                                    string updateErrorMessage = null;
                                    ServerClient.CreateRequest("/Actuator/PLC/Siemens/UpdateVariable", variableJToken)
                                    .Success((_) =>
                                    {
                                        log.Debug("异步任务模块成功修改西门子PLC变量");
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "异步任务模块未能成功修改西门子PLC变量");
                                        updateErrorMessage = ex.Message;
                                    })
                                    .Request();
                                    // The form is closed through Invoke on the root GUI, because
                                    // Close must run on the UI thread. The form closes when the
                                    // update succeeded; a failure is shown and the form stays open.
                                    guiStack.RootGUI.Invoke(new MethodInvoker(
                                        delegate
                                        {
                                            if (updateErrorMessage == null)
                                            {
                                                Close();
                                            }
                                            else if (GUIStack != null)
                                            {
                                                // GUIStack is null once CloseUI has run, so no
                                                // message is shown for a form that is already
                                                // closed.
                                                MessageBox.Show(this, updateErrorMessage, LanguageHelper.Translate("${PLC.MessageType.Warning}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }));
                                }));
                        updateVariableThread.Start();
                    }
                    else
                    {
                        // Reached when the server refuses the update or the check request fails,
                        // since check then stays false.
                        String messageTypeTitle = LanguageHelper.Translate("${PLC.MessageType.Warning}");
                        String countError = LanguageHelper.Translate("${PLC.GUI.Variable.Update.CountError}");
                        MessageBox.Show(this, countError, messageTypeTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}

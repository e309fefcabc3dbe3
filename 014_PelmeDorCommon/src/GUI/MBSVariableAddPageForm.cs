/*
 * Hosts a page control for adding an MBS variable to the station held in the form's Tag. On Load,
 * RenderUI hands the Tag to PageControl, docks it into markPanel and pushes the form onto
 * GUIStack. The OK handler checks the station's variable count against
 * MBSConstClass.MAX_VARIABLE_COUNT and asks PageControl for validated parameters. It then sends
 * the add request on a worker thread and closes the form once that request returns. Closing runs
 * CloseUI, which releases the page control, pops GUIStack and drops the injected services.
 * ShieldEvent makes okBtn_Click ignore clicks while it is set.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;
using NLog;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableAddPageForm", Type = typeof(MBSVariableAddPageForm))]
    public partial class MBSVariableAddPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These AppResource fields are not assigned in this class except when CloseUI clears them.
        /// They must be set before Load, because RenderUI and okBtn_Click use them without null
        /// checks.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource]
        public IAppSession AppSession;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("MBSVariableAddPageControl")]
        public MBSVariableAddPageControl PageControl;

        /// <summary>
        /// Set by the add request's success callback on the worker thread. It stays null if that
        /// request fails, and `as string` gives null for a non-string reply.
        /// </summary>
        public string NewVariableId;
        private bool ShieldEvent;

        public MBSVariableAddPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Popping GUIStack balances the Push done in RenderUI. Nulling PageControl and GUIStack
        /// after use makes a second call skip both steps.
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
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        public void RenderUI()
        {
            this.ShieldEvent = true;
            do
            {
                // Without a JToken Tag nothing is embedded, but the form is still pushed below.
                if (!(this.Tag is JToken variablePage))
                {
                    break;
                }
                this.PageControl.Tag = variablePage;
                this.PageControl.RenderUI();
                this.PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(this.PageControl);
            }
            while (false);
            this.ShieldEvent = false;
            // The push happens on both paths, so the Pop in CloseUI always has a matching entry.
            this.GUIStack.Push(this);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                do
                {
                    if (!(this.Tag is JToken stationPage))
                    {
                        break;
                    }
                    // The station's Id is the parent for both the count query and the new
                    // variable.
                    string parentId = stationPage.Value<string>("Id");

                    //调用数据库模块，获取MBS变量数量
                    log.Debug("调用数据库模块获取MBS变量数量");
                    int variableCount = 0;
                    this.ServerClient.CreateRequest("/MBS/GetVariableCount", parentId)
                        .Success((object countObject)=> {
                            log.Debug("数据库模块成功获取MBS变量数量");
                            // The reply is cast straight to int, so it must arrive boxed as an
                            // int.
                            variableCount = (int)countObject;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MBS变量数量");
                        })
                        .Request();

                    // The MAX_VARIABLE_COUNT limit of 1000 variables per station is also fed into the
                    // error message. If the count request fails, variableCount stays 0, so the
                    // check passes as if the station were empty.
                    int limitVariableCount = MBSConstClass.MAX_VARIABLE_COUNT - variableCount;
                    // When the count equals MAX_VARIABLE_COUNT the result is 0 and the add is
                    // refused; one variable fewer leaves 1 and it proceeds.
                    if (limitVariableCount < 1)
                    {
                        string caption = this.LanguageHelper.Translate("${MBS.MessageType.Error}");
                        string messageFormat = this.LanguageHelper.Translate("${MBS.GUI.Variable.CountError}");
                        // The maximum is passed as the single format argument of the translated
                        // message.
                        string message = string.Format(messageFormat, MBSConstClass.MAX_VARIABLE_COUNT);
                        MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Breaking out reaches the ShieldEvent reset, so the user can try again.
                        break;
                    }

                    // A null result means the page control rejected the input; the loop is left
                    // the same way as for the count error.
                    JToken addVariableParam = this.PageControl.CheckVariable();
                    if (addVariableParam == null)
                    {
                        break;
                    }

                    //调用异步任务模块，添加MBS变量
                    //开启一个线程在这边等待异步模块的返回
                    log.Debug("调用异步任务模块添加MBS变量");
                    // The add request runs on a separate thread so the UI thread stays free while
                    // it waits for the result. ShieldEvent stays set while the request is pending,
                    // so further OK clicks are ignored until the form closes.
                    IEventServerClient serverClient = this.ServerClient;
                    Thread thread = new Thread(new ThreadStart(() =>
                    {
                        serverClient.CreateRequest("/Actuator/MBS/AddVariable", addVariableParam)
                            .Success((object variableIdObject) => {
                                log.Debug("异步任务模块成功添加MBS变量");
                                this.NewVariableId = variableIdObject as string;
                            })
                            .Error((Exception ex) => {
                                log.Error(ex, "异步任务模块未能成功添加MBS变量");
                            })
                            .Request();
                        //添加请求结束后，就关闭窗口
                        try
                        {
                            // Invoke runs Close on the UI thread, which fires FormClosing and so
                            // CloseUI. The two catches cover the form already being closed or
                            // disposed, for example through the Cancel button, which does not
                            // check ShieldEvent.
                            this.Invoke(new MethodInvoker(delegate
                            {
                                this.Close();
                            }));
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }));
                    thread.Start();

                    // Returning here skips the reset below, so the handler stays blocked.
                    return;
                }
                while (false);
                // Reached only through a break, so clicks are accepted again.
                this.ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes without checking ShieldEvent; cleanup runs through FormClosing.
            this.Close();
        }

        private void MBSVariableAddPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void MBSVariableAddPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }
    }
}

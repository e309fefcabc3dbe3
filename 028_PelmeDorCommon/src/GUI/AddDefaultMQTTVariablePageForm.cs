/*
 * Shows a dialog for adding a default MQTT variable to the page described by the form's Tag,
 * hosting the shared page control inside markPanel. Load calls RenderUI, which embeds that
 * control, disables OK when the page's variable count is already over
 * MQTTConstantClass.MAX_VARIABLE and pushes the form onto GUIStack. OK checks the count again,
 * asks the page control for validated parameters and sends the add request on a worker thread.
 * That thread stores the returned id in NewVariableId and closes the form on the UI thread, and
 * closing runs CloseUI, which pops the stack and drops the resources.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "AddDefaultMQTTVariablePageForm", Type = typeof(AddDefaultMQTTVariablePageForm))]
    public partial class AddDefaultMQTTVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("AddDefaultMQTTVariablePageControl")]
        public AddDefaultMQTTVariablePageControl PageControl;

        /// <summary>
        /// Set while rendering or while an add is in progress. okBtn_Click ignores clicks while it
        /// is true, so a second click cannot start another add.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Written by the worker thread when the add succeeds. It stays null if the request fails
        /// or returns something that is not a string.
        /// </summary>
        public string NewVariableId;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            this.ShieldEvent = true;
            //获取页面标识
            if (this.Tag is JToken tokenObject)
            {
                // Newtonsoft returns null here when the token has no "Id" value, and that null is
                // sent as the page id.
                string pageId = tokenObject.Value<string>("Id");
                //加载页面控件，并与其他成员进行绑定
                this.PageControl.Tag = tokenObject;
                this.PageControl.RenderUI();
                this.PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(this.PageControl);
                //统计MQTT变量的数量
                log.Debug("调用数据库模块获取MQTT变量的数量");
                // If the request fails, the Error callback leaves this at 0, so the check below
                // passes and OK stays enabled.
                int count = 0;
                this.ServerClient
                    .CreateRequest("/MQTT/Default/GetVariableCount", pageId)
                    .Success((countObject) =>
                    {
                        log.Debug("数据库模块成功获取MQTT变量的数量");
                        count = (int)countObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取MQTT变量的数量");
                    })
                    .Request();
                // The comparison is strict, so a count equal to MAX_VARIABLE still allows one more
                // add. Only a count above it disables the button.
                if(count > MQTTConstantClass.MAX_VARIABLE) { this.okBtn.Enabled = false; }
            }
            this.ShieldEvent = false;
            // Pairs with the Pop in CloseUI, so the stack holds this form only while it is open.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Each field is nulled after it is released, so a repeated call does not close the
            // page control or pop the stack twice.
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
            this.LanguageHelper = null;
        }

        public AddDefaultMQTTVariablePageForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Rendering is deferred to Load, so Tag and the resource fields must be set before the
        /// form is shown.
        /// </summary>
        private void AddDefaultMQTTVariablePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Cancel, the worker's Close and the window's own close button all pass through here, so
        /// cleanup happens on every path.
        /// </summary>
        private void AddDefaultMQTTVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加MQTT变量按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                bool addStarted = false;
                //获取页面标识
                if (this.Tag is JToken tokenObject)
                {
                    string pageId = tokenObject.Value<string>("Id");
                    //提取出国际化文本
                    string countErrorText = this.LanguageHelper.Translate("${MQTT.Default.GUI.Variable.CountError}");
                    string errortText = this.LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");
                    //统计当前MQTT变量的数量
                    log.Debug("调用数据库模块获取MQTT变量的数量");
                    // As in RenderUI, a failed count request leaves 0 and lets the add go ahead.
                    int count = 0;
                    this.ServerClient
                        .CreateRequest("/MQTT/Default/GetVariableCount", pageId)
                        .Success((countObject) =>
                        {
                            log.Debug("数据库模块成功获取MQTT变量的数量");
                            count = (int)countObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MQTT变量的数量");
                        })
                        .Request();
                    //如果数量大于1000，则给出提示信息
                    if (count > MQTTConstantClass.MAX_VARIABLE)
                    {
                        // countErrorText is expected to contain a format placeholder that receives
                        // the limit.
                        string messageText = string.Format(countErrorText, MQTTConstantClass.MAX_VARIABLE);
                        MessageBox.Show(this, messageText, errortText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        //确认页面控件数据，如果数据正确才会返回JToken对象
                        JToken addVariableParam = this.PageControl.CheckVariable();
                        if (addVariableParam != null)
                        {
                            //创建异步任务
                            log.Debug("调用异步任务模块添加默认MQTT变量");
                            // The add request runs off the UI thread, so the dialog stays
                            // responsive while ShieldEvent blocks further clicks.
                            new Thread(() =>
                            {
                                //调用异步任务，添加默认MQTT变量
                                this.ServerClient
                                    .CreateRequest("/Actuator/MQTT/Default/AddVariable", addVariableParam)
                                    .Success((variableIdObject) =>
                                    {
                                        log.Debug("异步任务模块成功添加默认MQTT变量");
                                        this.NewVariableId = variableIdObject as string;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "异步任务模块未能成功添加默认MQTT变量");
                                    })
                                    .Request();
                                try
                                {
                                    // Invoke moves the reset and Close back to the UI thread. The
                                    // catches cover a form that was closed or disposed before the
                                    // request finished.
                                    this.Invoke(new MethodInvoker(() => { this.ShieldEvent = false; this.Close(); }));
                                }
                                catch (ObjectDisposedException) { }
                                catch (InvalidOperationException) { }
                            }).Start();
                            // Tells the final assignment to keep ShieldEvent set. Every other
                            // path, including a rejected count or invalid input, clears it again.
                            addStarted = true;
                        }
                    }
                }
                // Kept set while the background add request runs so a second click cannot start
                // another add; the worker clears it when it finishes.
                this.ShieldEvent = addStarted;
            }
            log.Debug("事件完成");
        }
    }
}

/*
 * Hosts an injected page control as a dialog for the QoS of a default MQTT publish topic. On Load,
 * RenderUI copies the form's Tag to the control, renders it, docks it into markPanel and only then
 * pushes the form onto GUIStack. Closing the form by any route runs CloseUI, which shuts the
 * control down, pops the stack and drops the injected references. Clicking OK asks the control for
 * checked topic JSON, and a null result leaves the dialog open.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Edits the QoS of a default MQTT 发布 topic (Tag: the topic JSON); OK sends UpdateDefaultMQTTPUBTopicPageControl.CheckTopic() to /MQTT/Default/PUB/UpdateQoS.
    /// </summary>
    [AppUI(Name = "UpdateDefaultMQTTPUBTopicPageForm", Type = typeof(UpdateDefaultMQTTPUBTopicPageForm))]
    public partial class UpdateDefaultMQTTPUBTopicPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("UpdateDefaultMQTTPUBTopicPageControl")]
        public UpdateDefaultMQTTPUBTopicPageControl PageControl;

        /// <summary>
        /// True while rendering and while an OK click is handled, and okBtn_Click ignores any click
        /// that arrives while it is true.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            this.ShieldEvent = true;
            this.PageControl.Tag = this.Tag;
            this.PageControl.RenderUI();
            this.PageControl.Dock = DockStyle.Fill;
            this.markPanel.Controls.Add(this.PageControl);
            this.ShieldEvent = false;
            // Pushed last, after the control is in place, so each push is matched by the single
            // Pop in CloseUI.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                // Nulling each reference after use means a repeated CloseUI skips the control
                // shutdown and never pops GUIStack a second time.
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

        public UpdateDefaultMQTTPUBTopicPageForm()
        {
            this.InitializeComponent();
        }

        private void UpdateDefaultMQTTPUBTopicPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void UpdateDefaultMQTTPUBTopicPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("更新默认MQTT发布主题按钮点击事件...");
            if (!this.ShieldEvent)
            {
                // Raised before CheckTopic, so a second click that arrives during validation or
                // request setup does nothing.
                this.ShieldEvent = true;
                //确认页面控件数据，如果数据正确才会返回JToken对象
                JToken topicParam = this.PageControl.CheckTopic();
                if (topicParam != null)
                {
                    log.Debug("调用数据库模块更新默认MQTT发布主题的QoS");
                    this.ServerClient
                        .CreateRequest("/MQTT/Default/PUB/UpdateQoS", topicParam)
                        .Success(_ => { log.Debug("数据库模块成功更新默认MQTT发布主题的QoS"); })
                        .Error(ex => { log.Error(ex, "数据库模块未能成功更新默认MQTT发布主题的QoS"); })
                        .Request();
                    // Closes as soon as Request() returns, and the callbacks only log, so the form
                    // never waits for the outcome; Close then fires FormClosing and CloseUI.
                    this.Close();
                }
                // Cleared on both paths, so after a null CheckTopic the form stays open and the
                // next OK click is handled again.
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}

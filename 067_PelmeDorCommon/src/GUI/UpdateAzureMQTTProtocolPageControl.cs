/*
 * Editor control for the Azure MQTT protocol fields: keep-alive, the minimum and maximum upload
 * timeouts, and the connection string. RenderUI must run first with a JToken in Tag; it loads the
 * translated error texts and fills the four boxes from that token. CheckProtocol later reads the
 * boxes and reports the first empty one in a message box owned by the top of GUIStack. If none is
 * empty, it returns a changed deep copy of Tag.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    ///     更新微软MQTT协议页面
    /// </summary>
    [AppUI(Name = "UpdateAzureMQTTProtocolPageControl", Type = typeof(UpdateAzureMQTTProtocolPageControl))]
    public partial class UpdateAzureMQTTProtocolPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 资源
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        #endregion

        #region 成员
        /// <summary>
        /// These texts are set only in RenderUI; until it runs with a JToken Tag they stay null.
        /// </summary>
        private String ErrorText;
        private String KeepAliveNULLText;
        private String MinUpDataTimeoutNULLText;
        private String MaxUpDataTimeoutNULLText;
        private String ConnectionStringNULLText;
        #endregion

        #region IAppUIRender 成员
        /// <summary>
        ///     渲染界面
        /// </summary>
        public void RenderUI()
        {
            JToken view = Tag as JToken;

            if (view == null)
            {
                return;
            }

            ErrorText = LanguageHelper.Translate("${MQTT.Azure.MessageType.Error}");
            KeepAliveNULLText = LanguageHelper.Translate("${MQTT.Azure.GUI.KeepAliveNULL}");
            MinUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Azure.GUI.MinUpDataTimeoutNULL}");
            MaxUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Azure.GUI.MaxUpDataTimeoutNULL}");
            ConnectionStringNULLText = LanguageHelper.Translate("${MQTT.Azure.GUI.ConnectionStringNULL}");

            // Value<String> turns stored numbers into text, so a KeepAlive of 10 shows as "10"; a
            // missing key leaves its box empty.
            String keepAlive = view.Value<String>("KeepAlive");
            String upDataMinTimeout = view.Value<String>("UpDataMinTimeout");
            String upDataMaxTimeout = view.Value<String>("UpDataMaxTimeout");
            String connectionString = view.Value<String>("ConnectionString");

            keepAliveTB.Text = keepAlive;
            minUpDataTimeoutTB.Text = upDataMinTimeout;
            maxUpDataTimeoutTB.Text = upDataMaxTimeout;
            connectionStringTB.Text = connectionString;
        }
        #endregion

        #region IAppUICloser 成员
        /// <summary>
        ///     关闭UI回调
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
        }
        #endregion

        /// <summary>
        ///     构造方法
        /// </summary>
        public UpdateAzureMQTTProtocolPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     检查用户的输入
        /// </summary>
        /// <returns>协议参数视图</returns>
        public JToken CheckProtocol()
        {
            log.Debug("检查用户的输入是否正确...");
            JToken view = null;

            JToken old = Tag as JToken;
            if (old == null)
            {
                log.Debug("检查完成");
                return null;
            }

            // Text is trimmed before the checks, so a box holding only spaces counts as empty and
            // " 30 " becomes 30.
            String keepAlive = keepAliveTB.Text.Trim();
            String upDataMinTimeout = minUpDataTimeoutTB.Text.Trim();
            String upDataMaxTimeout = maxUpDataTimeoutTB.Text.Trim();
            String connectionString = connectionStringTB.Text.Trim();

            // Only the first empty field is reported, in the order keep-alive, min, max,
            // connection string; view then stays null, which okBtn_Click treats as a failed check.
            if (String.IsNullOrEmpty(keepAlive))
            {
                ShowMessageBox(KeepAliveNULLText);
            }
            else if (String.IsNullOrEmpty(upDataMinTimeout))
            {
                ShowMessageBox(MinUpDataTimeoutNULLText);
            }
            else if (String.IsNullOrEmpty(upDataMaxTimeout))
            {
                ShowMessageBox(MaxUpDataTimeoutNULLText);
            }
            else if (String.IsNullOrEmpty(connectionString))
            {
                ShowMessageBox(ConnectionStringNULLText);
            }
            else
            {
                // Cloning leaves Tag itself untouched; any keys not set below are carried over
                // from it unchanged.
                view = old.DeepClone();
                // Int32.Parse throws a FormatException or OverflowException on text that is not a
                // whole number in Int32 range, for example 3000000000.
                view["KeepAlive"] = Int32.Parse(keepAlive);
                

                view["UpDataMinTimeout"] = Int32.Parse(upDataMinTimeout);
                view["UpDataMaxTimeout"] = Int32.Parse(upDataMaxTimeout);

                view["ConnectionString"] = connectionString;
            }

            log.Debug("检查完成");
            return view;
        }

        /// <summary>
        ///     显示消息框
        /// </summary>
        /// <param name="param"></param>
        private void ShowMessageBox(String param)
        {
            // GUIStack.Peek() supplies the owner window, so this needs GUIStack, which CloseUI
            // sets to null.
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

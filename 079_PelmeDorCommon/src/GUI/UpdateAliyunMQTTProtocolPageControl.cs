/*
 * Edits one Aliyun MQTT protocol record held as a JToken in Tag. RenderUI copies its fields into
 * the text boxes and the check box, and loads the localized error texts. CheckProtocol reads the
 * boxes back, reports the first invalid field in an error dialog, and returns an edited copy of
 * the record or null. Tag and the two injected resources must be set before RenderUI, and RenderUI
 * must run before CheckProtocol so the message texts exist. CloseUI drops both resources, after
 * which neither method can be used.
 */
using Mimevan.Tools.UI.Local;
using System;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.App.Local;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改阿里云MQTT协议用户控件
    /// </summary>
    [AppUI(Name = "UpdateAliyunMQTTProtocolPageControl", Type = typeof(UpdateAliyunMQTTProtocolPageControl))]
    public partial class UpdateAliyunMQTTProtocolPageControl : UserControl, IAppUI
    {
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region (Resource)语言助手
        /// <summary>
        /// 语言助手依赖
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        #endregion

        #region (Resource)界面栈
        /// <summary>
        /// 界面栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        #endregion

        #region 消息文本

        /// <summary>
        /// 错误文本
        /// </summary>
        string ErrorText;

        /// <summary>
        /// 保活时间为空文本
        /// </summary>
        string KeepAliveNULLText;

        /// <summary>
        /// 最小存储超时时间为空文本
        /// </summary>
        string MinSaveDataTimeoutNULLText;

        /// <summary>
        /// 最大存储超时时间为空文本
        /// </summary>
        string MaxSaveDataTimeoutNULLText;

        /// <summary>
        /// 最小上传超时时间为空文本
        /// </summary>
        string MinUpDataTimeoutNULLText;

        /// <summary>
        /// 最大上传超时时间为空文本
        /// </summary>
        string MaxUpDataTimeoutNULLText;

        /// <summary>
        /// 产品标识为空文本
        /// </summary>
        string ProductKeyNULLText;

        /// <summary>
        /// 设备名称为空文本
        /// </summary>
        string DeviceNameNULLText;

        /// <summary>
        /// 设备密钥为空文本
        /// </summary>
        string DeviceSecretNULLText;

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateAliyunMQTTProtocolPageControl()
        {
            // Creates the child controls declared in the designer part; every control field is
            // null until this runs.
            InitializeComponent();
        }
        #endregion

        #region 生命周期
        /// <summary>
        /// 呈现界面
        /// </summary>
        public void RenderUI()
        {
            // 转换Tag
            JToken protocol = Tag as JToken;
            // Without a JToken in Tag nothing is loaded, not even the message texts, so the boxes
            // keep their designer values and CheckProtocol later returns null without any dialog.
            if (protocol == null) return;

            // 获取多语言
            ErrorText = LanguageHelper.Translate("${MQTT.Aliyun.MessageType.Error}");
            KeepAliveNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.KeepAliveNULL}");
            MinSaveDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.MinSaveDataTimeoutNULL}");
            MaxSaveDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.MaxSaveDataTimeoutNULL}");
            MinUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.MinUpDataTimeoutNULL}");
            MaxUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.MaxUpDataTimeoutNULL}");
            ProductKeyNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.ProductKeyNULL}");
            DeviceNameNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.DeviceNameNULL}");
            DeviceSecretNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.DeviceSecretNULL}");

            // 获取协议
            string keepAlive = protocol.Value<string>("KeepAlive");
            // Value<string> turns a numeric JSON value such as 60 into the text "60". A missing
            // key yields null, which a TextBox shows as empty. CheckProtocol writes these fields
            // back as integers, so the round trip keeps them numeric in the record.
            string saveDataMinTimeout = protocol.Value<string>("SaveDataMinTimeout");
            string saveDataMaxTimeout = protocol.Value<string>("SaveDataMaxTimeout");
            string upDataMinTimeout = protocol.Value<string>("UpDataMinTimeout");
            string upDataMaxTimeout = protocol.Value<string>("UpDataMaxTimeout");
            string productKey = protocol.Value<string>("ProductKey");
            string deviceName = protocol.Value<string>("DeviceName");
            string deviceSecret = protocol.Value<string>("DeviceSecret");
            // A missing Geolocation key reads as false, leaving the box unchecked.
            bool geolocation = protocol.Value<bool>("Geolocation");

            // 呈现界面
            keepAliveTB.Text = keepAlive;
            minSaveDataTimeoutTB.Text = saveDataMinTimeout;
            maxSaveDataTimeoutTB.Text = saveDataMaxTimeout;
            minUpDataTimeoutTB.Text = upDataMinTimeout;
            maxUpDataTimeoutTB.Text = upDataMaxTimeout;
            productKeyTB.Text = productKey;
            deviceNameTB.Text = deviceName;
            deviceSecretTB.Text = deviceSecret;
            geolocationCB.Checked = geolocation;
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // RenderUI and ShowMessageBox dereference these fields, so the control cannot be
            // rendered or validated again until new resources are injected.
            LanguageHelper = null;

            GUIStack = null;
        }
        #endregion

        #region 
        /// <summary>
        /// 检查协议
        /// </summary>
        /// <returns>通过检查返回协议，否则返回NULL</returns>
        public JToken CheckProtocol()
        {
            log.Debug($"检查用户的输入是否正确...");

            // 初始化返回值
            JToken rt = null;

            // 转换模型
            JToken protocol = Tag as JToken;
            // With no JToken in Tag the method skips validation entirely and returns null, the
            // same result as a failed check.
            if (protocol != null)
            {
                // 获取协议
                string keepAlive = keepAliveTB.Text.Trim();
                // Trimming means a value made only of spaces becomes empty and fails the checks
                // below.
                string saveDataMinTimeout = minSaveDataTimeoutTB.Text.Trim();
                string saveDataMaxTimeout = maxSaveDataTimeoutTB.Text.Trim();
                string upDataMinTimeout = minUpDataTimeoutTB.Text.Trim();
                string upDataMaxTimeout = maxUpDataTimeoutTB.Text.Trim();
                string productKey = productKeyTB.Text.Trim();
                string deviceName = deviceNameTB.Text.Trim();
                string deviceSecret = deviceSecretTB.Text.Trim();
                bool geolocation = geolocationCB.Checked;


                // 检查是否存在为空的情况
                if (!int.TryParse(keepAlive, out int keepAliveInt))
                {
                    // The checks form one else-if chain in on-screen order, so only the first
                    // failing field is reported per call; for example, KeepAlive "abc" with an
                    // empty ProductKey shows only the keep-alive message.
                    ShowMessageBox(KeepAliveNULLText);
                }
                else if (!int.TryParse(saveDataMinTimeout, out int saveDataMinTimeoutInt))
                {
                    // int.TryParse fails on letters, on an empty string and on values past Int32
                    // range such as 3000000000, and each of those cases shows the same "empty"
                    // text.
                    ShowMessageBox(MinSaveDataTimeoutNULLText);
                }
                else if (!int.TryParse(saveDataMaxTimeout, out int saveDataMaxTimeoutInt))
                {
                    ShowMessageBox(MaxSaveDataTimeoutNULLText);
                }
                else if (!int.TryParse(upDataMinTimeout, out int upDataMinTimeoutInt))
                {
                    ShowMessageBox(MinUpDataTimeoutNULLText);
                }
                else if (!int.TryParse(upDataMaxTimeout, out int upDataMaxTimeoutInt))
                {
                    // Only parseability is tested: negative numbers parse, and a minimum of 30
                    // with a maximum of 10 is accepted, since the values are never compared.
                    ShowMessageBox(MaxUpDataTimeoutNULLText);
                }
                else if (string.IsNullOrEmpty(productKey))
                {
                    // IsNullOrEmpty runs on trimmed text, so whitespace-only identifiers are
                    // rejected too.
                    ShowMessageBox(ProductKeyNULLText);
                }
                else if (string.IsNullOrEmpty(deviceName))
                {
                    ShowMessageBox(DeviceNameNULLText);
                }
                else if (string.IsNullOrEmpty(deviceSecret))
                {
                    ShowMessageBox(DeviceSecretNULLText);
                }
                else
                {
                    // 合成协议
                    // The copy keeps any fields of the loaded protocol that this page does not
                    // edit, and leaves the Tag object untouched if the caller discards the result.
                    rt = protocol.DeepClone();
                    // The parsed integers, not the typed strings, are stored, so input such as
                    // "+060" is written as 60.
                    rt["KeepAlive"] = keepAliveInt;
                    rt["SaveDataMinTimeout"] = saveDataMinTimeoutInt;
                    rt["SaveDataMaxTimeout"] = saveDataMaxTimeoutInt;
                    rt["UpDataMinTimeout"] = upDataMinTimeoutInt;
                    rt["UpDataMaxTimeout"] = upDataMaxTimeoutInt;
                    rt["ProductKey"] = productKey;
                    rt["DeviceName"] = deviceName;
                    rt["DeviceSecret"] = deviceSecret;
                    rt["Geolocation"] = geolocation;
                }
            }

            log.Debug("检查完成");
            // Null means either Tag was not a JToken or a check failed and its dialog has already
            // been shown, so callers only need a null test.
            return rt;
        }

        /// <summary>
        /// 显示消息框：错误类型
        /// </summary>
        /// <param name="param"></param>
        private void ShowMessageBox(string param)
        {
            // The window on top of GUIStack is passed as owner, so the error dialog is modal to
            // it; ErrorText, loaded in RenderUI, becomes the caption.
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
    }
}

/*
 * Edits one PROFINET argument holding an unsigned integer within allowed values, and has the
 * server check the typed value. Initialization translates the four message texts and must run
 * before RenderUI and GetArgument, which format them. RenderUI shows the argument held as a JToken
 * in Tag, and GetArgument validates the text remotely and returns a result payload. CloseUI clears
 * the outside references, so it comes last.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using NLog;

using Newtonsoft.Json.Linq;

using TorvoLin;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{

    [ToolboxItem(false)]
    [AppUI(Name = "UnsignedRangeProfiNetArgumentPageControl", Type = typeof(UnsignedRangeProfiNetArgumentPageControl))]
    public partial class UnsignedRangeProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 服务端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 多语言

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        /// <summary>
        /// Title of every error box shown by GetArgument; set in Initialization.
        /// </summary>
        private string ErrorText;

        /// <summary>
        /// Format text given the argument name; shown when the value box is empty.
        /// </summary>
        private string ValueNULLText;

        /// <summary>
        /// Format text given the argument name and the rejected text.
        /// </summary>
        private string ValueErrorText;

        /// <summary>
        /// Format text given AllowedValues; used for the value box tooltip.
        /// </summary>
        private string ValueRangeText;

        #region GUI栈

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public UnsignedRangeProfiNetArgumentPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialization()
        {
            // string.Format throws on a null format, so these texts must be translated before
            // RenderUI or GetArgument use them.
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
            ValueErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueError}");
            ValueRangeText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueRange}");
        }

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            JToken argument = Tag as JToken;
            if (argument == null)
            {
                return;
            }
            // A missing or empty name falls back to the label "Argument". GetArgument's messages
            // use the raw Name instead, which may be null.
            string name = argument.Value<string>("Name");
            if (string.IsNullOrEmpty(name)) 
            {
                name = "Argument";
            }
            nameLB.Text = name;
            // The help text becomes the label's tooltip, while the allowed-values text becomes the
            // value box's tooltip.
            JToken valueItem = argument["ValueItem"];
            if (valueItem != null)
            {
                string help = valueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(help))
                {
                    toolTip.SetToolTip(nameLB, help);
                }
            }
            string allowedValues = argument.Value<string>("AllowedValues");
            if (!string.IsNullOrEmpty(allowedValues))
            {
                string toolTipText = string.Format(ValueRangeText, allowedValues);
                toolTip.SetToolTip(textBox, toolTipText);
            }
            // Value takes priority over DefaultValue; with both empty, the box keeps its designer
            // text.
            string valueStr = argument.Value<string>("Value");
            if (!string.IsNullOrEmpty(valueStr))
            {
                textBox.Text = valueStr;
            }
            else
            {
                string defaultValueStr = argument.Value<string>("DefaultValue");
                if (!string.IsNullOrEmpty(defaultValueStr))
                {
                    textBox.Text = defaultValueStr;
                }
            }
            // A missing Changeable reads as false, so the box becomes read-only, and GetArgument
            // then returns null for this argument.
            bool changeable = argument.Value<bool>("Changeable");
            if (changeable)
            {
                return;
            }
            textBox.ReadOnly = true;
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <returns>参数</returns>
        public JToken GetArgument()
        {
            // There are three results. Null means the argument is skipped (no Tag, no DataType or
            // AllowedValues, or not changeable). {Check:false} means it failed and a message was
            // shown. {Check:true, ArgumentId, Value} carries the accepted value.
            JToken resultPayload = null;
            JToken argument = Tag as JToken;
            if (argument == null)
            {
                return resultPayload;
            }
            string dataType = argument.Value<string>("DataType");
            if (string.IsNullOrEmpty(dataType))
            {
                return resultPayload;
            }
            string allowedValues = argument.Value<string>("AllowedValues");
            if (string.IsNullOrEmpty(allowedValues))
            {
                return resultPayload;
            }
            bool changeable = argument.Value<bool>("Changeable");
            if (!changeable)
            {
                return resultPayload;
            }
            string name = argument.Value<string>("Name");
            string argumentId = argument.Value<string>("Id");
            // The text is trimmed, so " 42 " is sent as "42" and blank input counts as empty.
            string valueStr = textBox.Text.Trim();
            if (string.IsNullOrEmpty(valueStr))
            {
                string warningText = string.Format(ValueNULLText, name);
                MessageBox.Show(GUIStack.Peek(), warningText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                resultPayload = new JObject();
                resultPayload["Check"] = false;
                return resultPayload;
            }
            log.Debug("调用配置模块检查PROFINET无符号整数范围值是否合法");
            // Stays null unless the Success callback has assigned a string by the time Request()
            // returns. An error or a non-string result both leave it null and lead to the
            // rejection branch.
            string valueStrInternal = null;
            JToken payload = new JObject();
            payload["DataType"] = dataType;
            payload["AllowedValues"] = allowedValues;
            payload["Value"] = valueStr;
            ServerClient.CreateRequest("/Config/ProfiNet/Argument/Unsigned/Integer/Range/Value/Check", payload).Success(delegate (object valueObject)
            {
                log.Debug("配置模块成功检查PROFINET无符号整数范围值是否合法");
                valueStrInternal = valueObject as string;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "配置模块未能成功检查PROFINET无符号整数范围值是否合法");
            }).Request();
            // A null or empty reply counts as rejection, and the message shows the name and the
            // typed text.
            if (string.IsNullOrEmpty(valueStrInternal))
            {
                string warningText = string.Format(ValueErrorText, name, valueStr);
                MessageBox.Show(GUIStack.Peek(), warningText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                resultPayload = new JObject();
                resultPayload["Check"] = false;
                return resultPayload;
            }
            else
            {
                resultPayload = new JObject();
                resultPayload["Check"] = true;
                resultPayload["ArgumentId"] = argumentId;
                // The stored value is the string the server returned, not the typed text, so the
                // caller receives whatever form the server gives back.
                resultPayload["Value"] = valueStrInternal;
                return resultPayload;
            }
        }

    }
}

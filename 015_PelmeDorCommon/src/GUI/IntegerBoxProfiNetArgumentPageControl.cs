/*
 * A settings row for one integer PROFINET argument, with a label showing the argument's name and
 * help tooltip beside an integer box. The host places the argument as a JToken in Tag.
 * Initialization loads the localized message texts, and RenderUI shows name, help, value and
 * editability from Tag. GetArgument reads the box back, has the configuration service at
 * "/Config/ProfiNet/Argument/Integer/Value/Check" validate it, then parses it into the signed type
 * whose bit width ends the DataType name. Initialization must run before GetArgument, whose error
 * dialogs are formatted from those texts, and CloseUI drops the services GetArgument relies on.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// <para>名称:整数框PROFINET参数页</para>
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "IntegerBoxProfiNetArgumentPageControl", Type = typeof(IntegerBoxProfiNetArgumentPageControl))]
    public partial class IntegerBoxProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        /// <summary>
        /// <para>名称:日志</para>
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 运行时资源

        /// <summary>
        /// <para>名称:事件服务端客户端</para>
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// <para>名称:语言帮助器</para>
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// <para>名称:GUI堆栈</para>
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #endregion 运行时资源

        /// <summary>
        /// <para>名称:父级类型</para>
        /// </summary>
        object IProfiNetArgumentPageControl.Tag { get => Tag; set => Tag = value; }

        /// <summary>
        /// <para>名称:错误</para>
        /// </summary>
        private string ErrorText;

        /// <summary>
        /// <para>名称:值为空</para>
        /// </summary>
        private string ValueNULLText;

        /// <summary>
        /// <para>名称:值错误</para>
        /// </summary>
        private string ValueErrorText;

        /// <summary>
        /// <para>名称:构造函数</para>
        /// </summary>
        public IntegerBoxProfiNetArgumentPageControl()
        {
            // Builds the label, the integer box and the two panels that a two-cell table places
            // side by side.
            InitializeComponent();
        }

        /// <summary>
        /// <para>名称:初始化</para>
        /// </summary>
        public void Initialization()
        {
            // ValueNULLText is later formatted with the argument name, and ValueErrorText with the
            // name and the entered text.
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
            ValueErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueError}");
        }

        /// <summary>
        /// <para>名称:渲染UI</para>
        /// </summary>
        public void RenderUI()
        {
            // Without a JToken in Tag nothing is filled in.
            if (!(Tag is JToken jToken))
            {
                return;
            }
            // A missing or empty Name falls back to the literal label "Argument".
            string Text = jToken.Value<string>("Name");
            if (string.IsNullOrEmpty(Text))
            {
                Text = "Argument";
            }
            nameLB.Text = Text;
            // The parent page stores the GSD value item under ValueItem in this same token before
            // calling RenderUI, and its Help text becomes the label's tooltip.
            if (jToken["ValueItem"] is JToken valueItem)
            {
                string Help = valueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(Help))
                {
                    toolTip.SetToolTip(nameLB, Help);
                }
            }
            // The current Value beats DefaultValue. If both are empty, the box keeps its existing
            // text.
            string Value = jToken.Value<string>("Value");
            if (!string.IsNullOrEmpty(Value))
            {
                textBox.Text = Value;
            }
            else
            {
                string DefaultValue = jToken.Value<string>("DefaultValue");
                if (!string.IsNullOrEmpty(DefaultValue))
                {
                    textBox.Text = DefaultValue;
                }
            }
            // A missing Changeable key reads as false, so such an argument is shown read-only.
            // ReadOnly is never reset to false here.
            bool Changeable = jToken.Value<bool>("Changeable");
            if (!Changeable)
            {
                textBox.ReadOnly = true;
            }
        }

        /// <summary>
        /// <para>名称:关闭UI</para>
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// <para>名称:获取参数</para>
        /// </summary>
        /// <returns>返回PROFINET参数</returns>
        public JToken GetArgument()
        {
            // Null signals nothing to submit: there is no argument, or the argument is not
            // changeable. Every other path returns a JObject with a Check flag.
            JToken result = null;
            if (!(Tag is JToken jToken))
            {
                return result;
            }
            bool Changeable = jToken.Value<bool>("Changeable");
            if (!Changeable)
            {
                return result;
            }
            string Name = jToken.Value<string>("Name");
            string Id = jToken.Value<string>("Id");
            // The text is trimmed first, so an all-blank box is reported with the empty-value
            // message.
            string value = textBox.Text.Trim();
            if (string.IsNullOrEmpty(value))
            {
                string message = string.Format(ValueNULLText, Name);
                MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                result = new JObject();
                result["Check"] = false;
                return result;
            }
            log.Debug("调用配置模块检查PROFINET参数的值是否合法");
            // Check stays false unless the Success callback sets it before Request returns, so a
            // failed service call rejects the value like an invalid one.
            bool Check = false;
            ServerClient.CreateRequest("/Config/ProfiNet/Argument/Integer/Value/Check", value)
                    .Success((checkObject) =>
                    {
                        log.Debug("配置模块成功检查PROFINET参数的值是否合法");
                        Check = (bool)checkObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "配置模块未能成功检查PROFINET参数的值是否合法");
                    })
                    .Request();
            if (!Check)
            {
                string message = string.Format(ValueErrorText, Name, value);
                MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                result = new JObject();
                result["Check"] = false;
                return result;
            }
            string Value = value;
            string DataType = jToken.Value<string>("DataType");
            // The DataType suffix is tested in the order 8, 16, 32, 64 and selects sbyte, short,
            // int or long. For example, "Integer16" with "40000" overflows short, so the parse
            // throws and the value is rejected. A type with none of these suffixes is logged and
            // rejected without a dialog.
            if (DataType.EndsWith("8"))
            {
                sbyte newValue = 0;
                try
                {
                    // Parse without a culture argument uses the current culture's number format.
                    newValue = sbyte.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string message = string.Format(ValueErrorText, Name, value);
                    MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    result = new JObject();
                    result["Check"] = false;
                    return result;
                }
                // Writing the parsed number back normalizes the text, so "007" becomes "7".
                Value = newValue.ToString();
            }
            else if (DataType.EndsWith("16"))
            {
                short newValue = 0;
                try
                {
                    newValue = short.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string message = string.Format(ValueErrorText, Name, value);
                    MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    result = new JObject();
                    result["Check"] = false;
                    return result;
                }
                Value = newValue.ToString();
            }
            else if (DataType.EndsWith("32"))
            {
                int newValue = 0;
                try
                {
                    newValue = int.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string message = string.Format(ValueErrorText, Name, value);
                    MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    result = new JObject();
                    result["Check"] = false;
                    return result;
                }
                Value = newValue.ToString();
            }
            else if (DataType.EndsWith("64"))
            {
                long newValue = 0;
                try
                {
                    newValue = long.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string message = string.Format(ValueErrorText, Name, value);
                    MessageBox.Show(GUIStack.Peek(), message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    result = new JObject();
                    result["Check"] = false;
                    return result;
                }
                Value = newValue.ToString();
            }
            else
            {
                log.Error("无法识别的数据类型:{0}", DataType);
                result = new JObject();
                result["Check"] = false;
                return result;
            }
            // Only an accepted value yields ArgumentId and Value next to Check = true.
            result = new JObject
            {
                ["Check"] = true,
                ["ArgumentId"] = Id,
                ["Value"] = Value,
            };
            return result;
        }
    }
}

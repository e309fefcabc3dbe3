/*
 * A settings row for one floating-point PROFINET argument, with a label showing the argument's
 * name and help tooltip beside a number box holding its value. The argument is a JToken that the
 * host places in Tag. Initialization loads the localized message texts, and RenderUI fills the row
 * from Tag. GetArgument later reads the box back, asks the configuration service at
 * "/Config/ProfiNet/Argument/Float/Value/Check" whether the text is valid, reparses it according
 * to DataType and returns the outcome as JSON. Initialization has to run before GetArgument, whose
 * error dialogs are built from those texts, and CloseUI drops the injected services that
 * GetArgument needs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// <para>名称:小数框PROFINET参数页</para>
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "FloatBoxProfiNetArgumentPageControl", Type = typeof(FloatBoxProfiNetArgumentPageControl))]
    public partial class FloatBoxProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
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
        public FloatBoxProfiNetArgumentPageControl()
        {
            // Builds the label, the number box and the two panels that a two-cell table lays out
            // side by side.
            InitializeComponent();
        }

        /// <summary>
        /// <para>名称:初始化</para>
        /// </summary>
        public void Initialization()
        {
            // These translations are used as format strings: ValueNULLText is formatted with the
            // argument name, and ValueErrorText with the name and the entered text.
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
            ValueErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueError}");
        }

        /// <summary>
        /// <para>名称:渲染UI</para>
        /// </summary>
        public void RenderUI()
        {
            // Without a JToken in Tag the row stays as the designer built it.
            if (!(Tag is JToken jToken))
            {
                return;
            }
            // A missing or empty Name shows the literal label "Argument".
            string Text = jToken.Value<string>("Name");
            if (string.IsNullOrEmpty(Text))
            {
                Text = "Argument";
            }
            nameLB.Text = Text;
            // ValueItem is the GSD value item that the parent page writes into this same token
            // before calling RenderUI, and its Help text becomes the label's tooltip.
            if (jToken["ValueItem"] is JToken valueItem)
            {
                string Help = valueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(Help))
                {
                    toolTip.SetToolTip(nameLB, Help);
                }
            }
            // A non-empty current Value takes precedence over DefaultValue. When both are empty,
            // the box keeps whatever text it already had.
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
            // Value<bool> yields false for a missing Changeable key, so an argument without that
            // flag renders read-only. The flag only ever turns read-only on here.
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
            // Null means there is nothing to submit: either no argument is in Tag or the argument
            // is not changeable. Every other exit returns a JObject whose Check tells the caller
            // whether the value was accepted.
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
            // Surrounding whitespace is trimmed before any check, so a blank box counts as empty
            // and " 2.5 " is checked as "2.5".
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
            // Check starts false and only the Success callback sets it. It is read right after
            // Request returns, so a request that ends in the Error callback leaves the value
            // rejected.
            bool Check = false;
            ServerClient.CreateRequest("/Config/ProfiNet/Argument/Float/Value/Check", value)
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
            // The suffix of DataType picks the width: a name ending in "32" is parsed as float and
            // one ending in "64" as double. Any other type is logged and rejected without a
            // dialog.
            string DataType = jToken.Value<string>("DataType");
            if (DataType.EndsWith("32"))
            {
                float newValue = 0;
                try
                {
                    // float.Parse and ToString use the invariant culture, so the decimal separator
                    // expected and written is always a dot.
                    newValue = float.Parse(value, CultureInfo.InvariantCulture);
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
                // The parsed number is written back in invariant form, so for example "2.50" is
                // submitted as "2.5".
                Value = newValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (DataType.EndsWith("64"))
            {
                double newValue = 0;
                try
                {
                    newValue = double.Parse(value, CultureInfo.InvariantCulture);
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
                Value = newValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                log.Error("无法识别的数据类型:{0}", DataType);
                result = new JObject();
                result["Check"] = false;
                return result;
            }
            // Only this path carries ArgumentId and Value. Rejected results hold just Check =
            // false.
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

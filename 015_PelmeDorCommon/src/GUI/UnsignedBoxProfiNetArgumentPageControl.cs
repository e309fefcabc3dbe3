/*
 * Edits one unsigned integer argument described by a JSON token in Tag and checks its range
 * locally. The AppResource fields must be set before Initialization, which caches translated
 * message formats. RenderUI fills the label, tooltip and box, and GetArgument parses the trimmed
 * text against the width named at the end of DataType and returns a JSON result. GetArgument uses
 * GUIStack for its error dialogs, so it must run before CloseUI clears the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "UnsignedBoxProfiNetArgumentPageControl", Type = typeof(UnsignedBoxProfiNetArgumentPageControl))]
    public partial class UnsignedBoxProfiNetArgumentPageControl : System.Windows.Forms.UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        public UnsignedBoxProfiNetArgumentPageControl() => InitializeComponent();

        #region APP组件

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion APP组件

        #region IAppUI 成员

        private string ErrorText;

        private string ValueNULLText;

        private string ValueErrorText;

        public void Initialization()
        {
            // GetArgument fills ValueNULLText with the argument name, and ValueErrorText with the
            // name and value.
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
            ValueErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueError}");
        }

        /// <summary>
        /// 将用户界面进行初始化
        /// </summary>
        public void RenderUI()
        {
            JToken jTag = Tag as JToken;
            if (jTag == null) return;

            string name = jTag.Value<string>("Name");
            if (string.IsNullOrEmpty(name)) name = "Argument";
            nameLB.Text = name;

            JToken jValueItem = jTag["ValueItem"];
            if (jValueItem is not null)
            {
                string help = jValueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(help))
                {
                    toolTip.SetToolTip(nameLB, help);
                }
            }

            // Value takes priority; DefaultValue is used only when Value is null or empty.
            string value = jTag.Value<string>("Value");
            if (!string.IsNullOrEmpty(value))
            {
                textBox.Text = value;
            }
            else
            {
                string defaultValue = jTag.Value<string>("DefaultValue");
                if (!string.IsNullOrEmpty(defaultValue))
                {
                    textBox.Text = defaultValue;
                }
            }

            // When Changeable is absent it reads as false and the box becomes read-only.
            bool changeable = jTag.Value<bool>("Changeable");
            if (changeable) return;
            textBox.ReadOnly = true;
        }

        /// <summary>
        /// 对用户界面进行释放，若InnerSystem拥有.Net Framwork的IDispose接口，可采用Dispose的方法
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        #endregion IAppUI 成员

        #region IArgumentEditor 成员

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        object IProfiNetArgumentPageControl.Tag { get => Tag; set => Tag = value; }

        /// <summary>
        /// Returns null for a missing token or a read-only argument, and Check false after an
        /// error. Otherwise it returns Check true with ArgumentId and the number text as re-printed
        /// after parsing.
        /// </summary>
        public JToken GetArgument()
        {
            JToken resultJT = null;
            JToken jTag = Tag as JToken;
            if (jTag == null) return null;
            bool changeable = jTag.Value<bool>("Changeable");
            if (!changeable) return null;

            string name = jTag.Value<string>("Name");
            string id = jTag.Value<string>("Id");
            // The text is trimmed first, so input of only whitespace is reported with the
            // ValueNULL message.
            string value = textBox.Text.Trim();
            if (string.IsNullOrEmpty(value))
            {
                string msg = string.Format(ValueNULLText, name);
                System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                resultJT = new JObject();
                resultJT["Check"] = false;
                return resultJT;
            }

            // tValue ends up as the parsed number printed back, which normalizes the input: "007"
            // becomes "7" for a DataType ending in 8.
            string tValue = value;
            // DataType must be present, since EndsWith is called on it directly.
            var dataType = jTag.Value<string>("DataType");
            // The suffix picks the width: 8 parses as byte (0 to 255), 16 as ushort, 32 as uint
            // and 64 as ulong. Only the ending is compared, and the tests run in this order.
            if (dataType.EndsWith("8"))
            {
                byte rValue = 0;
                try
                {
                    // Parse throws for text that is not a number or is out of range, such as "256"
                    // or "-1", and the catch turns that into Check false.
                    rValue = byte.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string msg = string.Format(ValueErrorText, name, value);
                    System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    resultJT = new JObject();
                    resultJT["Check"] = false;
                    return resultJT;
                }
                tValue = rValue.ToString();
            }
            else if (dataType.EndsWith("16"))
            {
                ushort rValue = 0;
                try
                {
                    // "65535" passes here, while "65536" overflows ushort and is rejected.
                    rValue = ushort.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string msg = string.Format(ValueErrorText, name, value);
                    System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    resultJT = new JObject();
                    resultJT["Check"] = false;
                    return resultJT;
                }
                tValue = rValue.ToString();
            }
            else if (dataType.EndsWith("32"))
            {
                uint rValue = 0;
                try
                {
                    // uint accepts values up to 4294967295; anything larger throws and is
                    // rejected.
                    rValue = uint.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string msg = string.Format(ValueErrorText, name, value);
                    System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    resultJT = new JObject();
                    resultJT["Check"] = false;
                    return resultJT;
                }
                tValue = rValue.ToString();
            }
            else if (dataType.EndsWith("64"))
            {
                ulong rValue = 0;
                try
                {
                    // ulong accepts values up to 18446744073709551615.
                    rValue = ulong.Parse(value);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                    string msg = string.Format(ValueErrorText, name, value);
                    System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    resultJT = new JObject();
                    resultJT["Check"] = false;
                    return resultJT;
                }
                tValue = rValue.ToString();
            }
            else
            {
                // An unrecognised width is only logged, with no dialog, so the caller gets Check
                // false and the user sees no message.
                log.Error("无法识别的数据类型:{0}", dataType);
                resultJT = new JObject();
                resultJT["Check"] = false;
                return resultJT;
            }

            // This is reached only after one of the four parses has succeeded.
            resultJT = new JObject();
            resultJT["Check"] = true;
            resultJT["ArgumentId"] = id;
            resultJT["Value"] = tValue;
            return resultJT;
        }

        #endregion IArgumentEditor 成员
    }
}

/*
 * Edits one free-text argument described by a JSON token in Tag and has a server request validate
 * it before handing it back. The three AppResource fields must be set before Initialization, which
 * caches translated message texts. RenderUI then fills the control from the token, and GetArgument
 * checks the trimmed text and returns a JSON result with a Check flag. CloseUI clears the three
 * injected references, so GetArgument must not run after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "TextBoxProfiNetArgumentPageControl", Type = typeof(TextBoxProfiNetArgumentPageControl))]
    public partial class TextBoxProfiNetArgumentPageControl : System.Windows.Forms.UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        public TextBoxProfiNetArgumentPageControl() => InitializeComponent();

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
            // These texts are format strings: GetArgument fills ValueNULLText with the argument
            // name, and ValueErrorText with the name and then the entered value.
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

            // A non-empty Value wins over DefaultValue; when both are empty the text box keeps
            // whatever text it already had.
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

            // A missing Changeable key reads as false, which makes the box read-only.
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
        /// Returns null when there is no token or the argument is read-only. After an error dialog
        /// it returns an object with Check false; otherwise it returns Check true with ArgumentId
        /// and the trimmed Value.
        /// </summary>
        public JToken GetArgument()
        {
            JToken resultJT = null;
            JToken jTag = Tag as JToken;
            if (jTag == null) return resultJT;
            bool changeable = jTag.Value<bool>("Changeable");
            if (!changeable) return resultJT;

            string name = jTag.Value<string>("Name");
            string id = jTag.Value<string>("Id");
            // Trimming means input of only spaces, for example "   ", counts as empty and gets the
            // ValueNULL message.
            string value = textBox.Text.Trim();
            if (string.IsNullOrEmpty(value))
            {
                string msg = string.Format(ValueNULLText, name);
                // GUIStack.Peek() supplies the owner window for the error dialog.
                System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                resultJT = new JObject();
                resultJT["Check"] = false;
                return resultJT;
            }
            var dataType = jTag.Value<string>("DataType");
            log.Debug("调用配置模块检查PROFINET参数的值是否合法");
            // check starts false, and only the Success callback can set it, so a failed request,
            // which the Error handler only logs, leads to the value being rejected.
            bool check = false;
            var jArguments = new JObject
            {
                ["Value"] = value,
                ["DataType"] = dataType
            };
            // check is read right after Request(), so the code relies on the callbacks having run
            // by the time Request() returns.
            ServerClient.CreateRequest("/Config/ProfiNet/Argument/String/Value/Check", jArguments)
              .Success(checkObject =>
              {
                  log.Debug("配置模块成功检查PROFINET参数的值是否合法");
                  // The response is cast straight to bool, so it has to be a boolean token.
                  check = (bool)checkObject;
              })
              .Error(ex =>
              {
                  log.Error(ex, "配置模块未能成功检查PROFINET参数的值是否合法");
              })
              .Request();
            // If the server answers false for an entry of "abc", the dialog shows ValueErrorText
            // formatted with the argument name and "abc".
            if (!check)
            {
                string msg = string.Format(ValueErrorText, name, value);
                System.Windows.Forms.MessageBox.Show(GUIStack.Peek(), msg, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                resultJT = new JObject();
                resultJT["Check"] = false;
                return resultJT;
            }

            resultJT = new JObject();
            resultJT["Check"] = true;
            resultJT["ArgumentId"] = id;
            resultJT["Value"] = value;
            return resultJT;
        }

        #endregion IArgumentEditor 成员
    }
}

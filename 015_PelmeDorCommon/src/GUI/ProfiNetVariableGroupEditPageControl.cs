/*
 * Shows one PROFINET variable group for editing and turns the edited address back into an update
 * request. Initialization fills the translated captions and messages, RenderUI copies the group
 * JSON held in Tag into the boxes, and Check later reads the same Tag plus the editable address
 * box to build its result. Only the address box that matches the group's IOType is left editable;
 * the other address box, the type and the count are read-only. Check returns null whenever the
 * input can't be used, after telling the user or the log why.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.ComponentModel;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariableGroupEditPageControl", Type = typeof(ProfiNetVariableGroupEditPageControl))]
    [Obsolete]
    public partial class ProfiNetVariableGroupEditPageControl : UserControl, IAppUI, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// Translated strings filled by Initialization; they stay null until it has run, so it must
        /// come before RenderUI and Check.
        /// </summary>
        private string InputText;
        private string OutputText;
        private string ErrorText;
        private string InputAddrNULLText;
        private string OutputAddrNULLText;

        public ProfiNetVariableGroupEditPageControl()
        {
            InitializeComponent();
        }

        public void Initialization()
        {
            InputText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Type.Input}");
            OutputText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Type.Output}");
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            InputAddrNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Error.InputNULL}");
            OutputAddrNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Error.OutputNULL}");
        }

        public void RenderUI()
        {
            // Tag holds the group as JSON; without a JToken nothing is read and the boxes are left
            // unchanged.
            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out;
            }

            string ioType
                = tmpJToken.Value<string>("IOType");

            string addrIn
                = tmpJToken.Value<string>("AddrIn");

            string addrOut
                = tmpJToken.Value<string>("AddrOut");

            string count
                = tmpJToken.Value<string>("Count");

            countTB.Text = count;
            
            // IOType is compared as a string with the enum's values: Input shows AddrIn and locks
            // the output box, Output does the reverse, and any other value is only logged, leaving
            // both address boxes editable and empty of group data.
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                ioTypeTB.Text = InputText;
                addrInTB.Text = addrIn;
                addrOutTB.ReadOnly = true;
                goto Out;
            }

            if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                ioTypeTB.Text = OutputText;
                addrInTB.ReadOnly = true;
                addrOutTB.Text = addrOut;
                goto Out;
            }

            log.Error("无法识别的PROFINET读写类型: {0}", ioType);            

        Out:
            return;
        }

        public void CloseUI()
        {
            // Only releases the injected helpers; Check needs GUIStack for its dialogs, so it must
            // not run after this.
            GUIStack = null;
            LanguageHelper = null;            
        }

        public JToken Check()
        {
            JToken rtValue = null;

            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out;
            }

            string groupId
                = tmpJToken.Value<string>("Id");

            string ioType
                = tmpJToken.Value<string>("IOType");

            // The address comes only from the box of the group's own direction, trimmed; a blank
            // box stops here with a dialog owned by the top window of GUIStack, and null is
            // returned.
            string addr = null;
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                addr = addrInTB.Text.Trim();
                if (string.IsNullOrEmpty(addr))
                {
                    MessageBox.Show(GUIStack.Peek(), InputAddrNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Out;
                }
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                addr = addrOutTB.Text.Trim();
                if (string.IsNullOrEmpty(addr))
                {
                    MessageBox.Show(GUIStack.Peek(), OutputAddrNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Out;
                }
            }
            else
            {
                log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                goto Out;
            }

            // int.Parse throws on text such as "abc" or on a number beyond the Int32 range; both
            // are caught and only logged, so the user sees no dialog and the caller just gets
            // null.
            int iAddr = 0;
            try
            {
                iAddr = int.Parse(addr);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字符串转化为数字");
                goto Out;
            }
            
            // Example: group Id "7" with " 12 " in the input box gives
            // {"GroupId":"7","AddrOffset":12}; the address goes out as a number, the id as the
            // string read from Tag.
            rtValue = new JObject();
            rtValue["GroupId"] = groupId;
            rtValue["AddrOffset"] = iAddr;

        Out:
            return rtValue;
        }
    }
}

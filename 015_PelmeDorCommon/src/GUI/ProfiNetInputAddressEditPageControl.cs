/*
 * Edits the input address of one PROFINET variable group. RenderUI reads AddrIn and Size from the
 * group JSON in Tag, passes them to an injected ProfiNetAddressEditPageControl as Address and
 * Size, and docks that control in the right-hand panel. UpdateAddress reads the typed text back
 * through Check, builds a GroupId/AddrOffset payload, and sends it to the business module's
 * UpdateGroup endpoint. On failure it shows a localized error box. CloseUI closes the inner
 * control and clears every injected reference, so it has to come after any UpdateAddress call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetInputAddressEditPageControl",
        Type = typeof(ProfiNetInputAddressEditPageControl))]
    public class ProfiNetInputAddressEditPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Injected editor that supplies AddressText. This control sets its Tag, renders and hosts
        /// it, and closes it in CloseUI.
        /// </summary>
        [AppResource("ProfiNetAddressEditPageControl")]
        public ProfiNetAddressEditPageControl PageControl;

        /// <summary>
        /// Localized message texts, filled in only when RenderUI finds a JToken in Tag; otherwise
        /// they stay null.
        /// </summary>
        private string ErrorText;
        private string InputAddressNULLText;
        private string InputAddressErrorText;

        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private Panel lpPanel;
        private Label lb;
        private Panel tbPanel;

        public ProfiNetInputAddressEditPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Example: Tag {"Id":"g1","AddrIn":64,"Size":8} gives the inner control the Tag
            // {"Address":64,"Size":8}.
            JToken tag = Tag as JToken;
            if (tag != null)
            {
                int address = tag.Value<int>("AddrIn");
                int size = tag.Value<int>("Size");

                JToken pageTag = new JObject();
                pageTag["Address"] = address;
                pageTag["Size"] = size;
                PageControl.Tag = pageTag;

                ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                InputAddressNULLText = LanguageHelper.Translate("${ProfiNet.GUI.InputAddressNULL}");
                InputAddressErrorText = LanguageHelper.Translate("${ProfiNet.GUI.InputAddressError}");
            }

            // The inner control is rendered and added even when Tag is not a JToken, just without
            // a Tag set from here.
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            tbPanel.Controls.Add(PageControl);
        }

        public void CloseUI()
        {
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            Tag = null;
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// Returns true when Tag holds no group, since there is nothing to save. Returns false when
        /// Check rejects the text, or when the request fails or replies false.
        /// </summary>
        public bool UpdateAddress()
        {
            bool result = true;

            JToken item = Tag as JToken;
            if (item == null)
            {
                return result;
            }

            JToken checkResult = null;
            // Check reads the inner control and may show a message box, so it is run through the
            // root GUI's Invoke and its result captured here.
            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                checkResult = Check();
            }));
            if (checkResult == null)
            {
                result = false;
            } else
            {
                log.Debug("调用业务模块修改PROFINET变量分组");
                // result starts true; the Success callback sets it from the reply and a failed
                // request sets it false so the error message is shown.
                ServerClient.CreateRequest("/Business/ProfiNet/Variable/UpdateGroup", checkResult)
                    .Success(resultObject =>
                    {
                        log.Debug("业务模块成功修改PROFINET变量分组");
                        result = (bool)resultObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改PROFINET变量分组");
                        result = false;
                    }).Request();
                // A null Check result skips this box: Check has already shown the empty-text
                // message or only logged a parse failure.
                if (!result)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(this, InputAddressErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the UpdateGroup payload. Example: Id "g1" and text "128" give
        /// {"GroupId":"g1","AddrOffset":128}. Empty text shows the NULL message, and text such as
        /// "12a" makes int.Parse throw, which is logged; both cases return null.
        /// </summary>
        private JToken Check()
        {
            JToken result = null;

            JToken item = Tag as JToken;
            if (item == null)
            {
                return result;
            }
            string id = item.Value<string>("Id");

            string addressText = PageControl.AddressText;

            if (string.IsNullOrEmpty(addressText))
            {
                MessageBox.Show(GUIStack.Peek(), InputAddressNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return result;
            }

            int address = 0;
            try
            {
                address = int.Parse(addressText);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字符串转化为数字");
                return result;
            }

            result = new JObject();
            result["GroupId"] = id;
            result["AddrOffset"] = address;

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two-column table with the label panel in column 0 and tbPanel, which RenderUI fills with
        /// the inner control, in column 1. Sizes and texts come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetInputAddressEditPageControl));
            centerTLP = new TableLayoutPanel();
            lpPanel = new Panel();
            lb = new Label();
            tbPanel = new Panel();
            centerTLP.SuspendLayout();
            lpPanel.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(centerTLP, "centerTLP");
            centerTLP.Controls.Add(lpPanel, 0, 0);
            centerTLP.Controls.Add(tbPanel, 1, 0);
            centerTLP.Name = "centerTLP";

            resources.ApplyResources(lpPanel, "lpPanel");
            lpPanel.Controls.Add(lb);
            lpPanel.Name = "lpPanel";

            resources.ApplyResources(lb, "lb");
            lb.Name = "lb";

            resources.ApplyResources(tbPanel, "tbPanel");
            tbPanel.Name = "tbPanel";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(centerTLP);
            Name = "ProfiNetInputAddressEditPageControl";
            centerTLP.ResumeLayout(false);
            lpPanel.ResumeLayout(false);
            lpPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

/*
 * Edits the output address of one PROFINET variable group in the same way as the input-address
 * control, but reads AddrOut instead of AddrIn. RenderUI turns the group JSON in Tag into an
 * Address/Size Tag for the injected address editor and hosts that editor in tbPanel. UpdateAddress
 * validates the typed offset through Check and posts GroupId and AddrOffset to the UpdateGroup
 * endpoint. A rejected request or a false reply shows a localized error box. CloseUI releases the
 * editor and all injected references, so nothing here can run after it.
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
    [AppUI(Name = "ProfiNetOutputAddressEditPageControl",
        Type = typeof(ProfiNetOutputAddressEditPageControl))]
    public class ProfiNetOutputAddressEditPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Shared address editor whose AddressText is read by Check. It is configured, rendered and
        /// docked by RenderUI and closed by CloseUI.
        /// </summary>
        [AppResource("ProfiNetAddressEditPageControl")]
        public ProfiNetAddressEditPageControl PageControl;

        /// <summary>
        /// Translated in RenderUI only when Tag is a JToken; they remain null if RenderUI found no
        /// group.
        /// </summary>
        private string ErrorText;
        private string OutputAddressNULLText;
        private string OutputAddressErrorText;

        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private Panel lpPanel;
        private Label lb;
        private Panel tbPanel;

        public ProfiNetOutputAddressEditPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Example: Tag {"Id":"g2","AddrOut":32,"Size":4} becomes the editor Tag
            // {"Address":32,"Size":4}.
            JToken tag = Tag as JToken;
            if (tag != null)
            {
                int address = tag.Value<int>("AddrOut");
                int size = tag.Value<int>("Size");

                JToken pageTag = new JObject();
                pageTag["Address"] = address;
                pageTag["Size"] = size;
                PageControl.Tag = pageTag;

                ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                OutputAddressNULLText = LanguageHelper.Translate("${ProfiNet.GUI.OutputAddressNULL}");
                OutputAddressErrorText = LanguageHelper.Translate("${ProfiNet.GUI.OutputAddressError}");
            }

            // Runs whether or not a group was supplied, so the editor is always placed in tbPanel.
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
        /// True means saved or nothing to save (no JToken in Tag). False means the text was empty
        /// or not a number, the request failed, or the reply was false.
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
            // Check is run through the root GUI's Invoke because it reads the editor's text and
            // may open a message box; the captured value is used below.
            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                checkResult = Check();
            }));
            if (checkResult == null)
            {
                result = false;
            }
            else
            {
                log.Debug("调用业务模块修改PROFINET变量分组");
                // result starts true; the Success callback sets it from the reply and the Error
                // callback sets it to false, so a failed request shows the error message.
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
                
                // Shown only for a failed or false update. When Check returned null, it has
                // already shown its own message or just logged the parse error.
                if (!result)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(this, OutputAddressErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the request payload or null. Example: Id "g2" and text "256" give
        /// {"GroupId":"g2","AddrOffset":256}. Empty text shows OutputAddressNULLText, and
        /// non-numeric text such as "x1" throws in int.Parse and is only logged.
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
                MessageBox.Show(GUIStack.Peek(), OutputAddressNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// Column 0 holds the label panel and column 1 holds tbPanel, which later hosts the address
        /// editor. Layout and texts are applied from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetOutputAddressEditPageControl));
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
            Name = "ProfiNetOutputAddressEditPageControl";
            centerTLP.ResumeLayout(false);
            lpPanel.ResumeLayout(false);
            lpPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

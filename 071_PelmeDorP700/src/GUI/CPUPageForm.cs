/*
 * Edits one CPU record held as a JToken in the form's Tag. On load, RenderUI copies the token's
 * fields into the controls. Save runs Check, which validates the name and writes the control
 * values back into that same token, then sends the token to the server's UpdateCPU request. A
 * blank name stops the save with a translated warning box; a successful update closes the form,
 * while a failed one is only logged and leaves the form open. Closing by either button or the
 * window runs CloseUI, which drops the injected server client and language helper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CPUPageForm", Type = typeof(CPUPageForm))]
    [Obsolete]
    public partial class CPUPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        private static Logger log = LogManager.GetCurrentClassLogger();
        public CPUPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the updated token. It returns null when the name is blank, after showing a
        /// warning, and also when Tag is not a JToken, in which case no warning is shown.
        /// </summary>
        private JToken Check()
        {
            log.Debug("检查用户输入是否正确...");
            string deviceNameNullText = LanguageHelper.Translate("${P700.GUI.CPU.DeviceNameNULL}");
            string messageType= LanguageHelper.Translate("${P700.MessageType.Warning}");
            JToken cpu = null;
            string message= null;
            string deviceName = deviceNameTB.Text.Trim();
            bool redundance = redundancyCB.Checked;
            bool opcuaEnable = opcuaEnableCB.Checked;
            string descriptionClient = descRTB.Text.Trim();
            if (string.IsNullOrEmpty(deviceName))
            {
                message = deviceNameNullText;
            }
            else
            {
                // Long names are cut rather than rejected: a 60-character name keeps its first 50
                // characters.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }
                // Values are written into the Tag token itself, so the caller's object holds the
                // edits before the server call and keeps them even if the update later fails.
                cpu = Tag as JToken;
                if (cpu != null)
                {
                    cpu["Name"] = deviceName;
                    cpu["Redundance"] = redundance;
                    cpu["OPCUAEnable"] = opcuaEnable;
                    if (descriptionClient != null&& descriptionClient.Length>0)
                    {
                        cpu["Description"] = descriptionClient;
                    }
                    else
                    {
                        // An empty description is stored as an explicit null, not as an empty
                        // string.
                        cpu["Description"] = null;
                    }
                }
            }
            log.Debug("检查完成");
            if (string.IsNullOrEmpty(message))
            {
                return cpu;
            }
            else
            {
                MessageBox.Show(this, message, messageType,
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        /// <summary>
        /// DeviceType and OPCUAPort are only displayed: their text boxes are read-only and Check
        /// never writes them back to the token.
        /// </summary>
        public void RenderUI()
        {
            JToken cpu = Tag as JToken;
            if (cpu != null)
            {
                deviceTypeTB.Text = cpu.Value<string>("DeviceType");
                deviceNameTB.Text = cpu.Value<string>("Name");
                redundancyCB.Checked = cpu.Value<bool>("Redundance");
                opcuaPortTB.Text = cpu.Value<string>("OPCUAPort");
                opcuaEnableCB.Checked = cpu.Value<bool>("OPCUAEnable");
                descRTB.Text= cpu.Value<string>("Description");
            }
        }

        /// <summary>
        /// Runs from FormClosing. Check and Save need both of these references, so they must not
        /// run after this.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
        }

        private void CPUPageForm_Load(object sender,  EventArgs e)
        {
            RenderUI();
        }

        private void CPUPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Discards control edits by closing; Tag changes only inside Check, so nothing is
            // written back here.
            Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // By this point Check has already changed Tag, and the request sends that same token
            // object.
            JToken cpu = Check();
            if(cpu != null)
            {
                log.Debug("调用业务模块修改设备");
                ServerClient.CreateRequest("/Business/CPU/UpdateCPU", cpu)
                    .Success((dynamic _) =>
                    {
                        log.Debug("业务模块成功修改设备");
                        // Closing raises FormClosing, which in turn runs CloseUI.
                        Close();
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改设备");
                    })
                    .Request();
            }
        }
    }
}

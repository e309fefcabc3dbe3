using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using TorvoLin;

using static TorvoLin.Common.TATK.TATKConfiguration;
using static TorvoLin.TAppManager;

namespace PelmeDor.P500.GUI
{
    [AppUI(Type = typeof(UpdateCPUPageControl), Name = "UpdateCPUPageControl")]
    public class UpdateCPUPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        private Label nameLB;
        private TextBox nameTB;
        private Label descLB;
        private RichTextBox descRTB;
        private Label deviceTypeLB;
        private TextBox deviceTypeTB;
        private Label opcuaPortLB;
        private TextBox opcuaPortTB;
        private CheckBox opcuaEnableCB;

        public void RenderUI()
        {
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                string deviceName = deviceJToken.Value<string>("Name");
                string deviceTypeCode = deviceJToken.Value<string>("DeviceType");
                string opcuaPort = deviceJToken.Value<string>("OPCUAPort");
                bool opcuaEnable = deviceJToken.Value<bool>("OPCUAEnable");
                string description = deviceJToken.Value<string>("Description");

                this.nameTB.Text = deviceName;
                this.deviceTypeTB.Text = deviceTypeCode;
                this.opcuaPortTB.Text = opcuaPort;
                this.opcuaEnableCB.Checked = opcuaEnable;
                this.descRTB.Text = description;
            }
        }

        public void CloseUI()
        {
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        private object lockObj = new object();

        private System.ComponentModel.IContainer components = null;

        public UpdateCPUPageControl()
        {
            InitializeComponent();
        }

        public JToken Check()
        {
            log.Debug($"检查用户输入是否正确...");
            string deviceNameNullText = LanguageHelper.Translate("${P500.CPU.GUI.DeviceNameNULL}");
            string messageNameWarningText = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
            JToken deviceJToken = null;
            string errMessage = null;
            string deviceNameTBText = nameTB.Text.Trim();
            bool opcuaEnableCBChecked = opcuaEnableCB.Checked;
            string descriptionRTBText = descRTB.Text.Trim();

            // CPU名称检查
            if (deviceNameTBText == null || deviceNameTBText.Length < 1)
            {
                errMessage = deviceNameNullText;
            }
            else
            {
                JToken parentDeviceJToken = this.Tag as JToken;
                if (parentDeviceJToken != null)
                {
                    string cpuId = parentDeviceJToken.Value<string>("Id");
                    deviceJToken = new JObject();
                    deviceJToken["CPUId"] = cpuId;
                    deviceJToken["Name"] = deviceNameTBText;
                    deviceJToken["OPCUAEnable"] = opcuaEnableCBChecked;
                    deviceJToken["Description"] = descriptionRTBText;
                }
            }

            log.Debug($"检查完成");
            if (errMessage != null && errMessage.Length > 0)
            {
                MessageBox.Show(GUIStack.Peek(), errMessage, messageNameWarningText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return deviceJToken;
        }        
        private void UpdateControllerDevicePageControl_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateCPUPageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.descLB = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.opcuaPortLB = new System.Windows.Forms.Label();
            this.opcuaPortTB = new System.Windows.Forms.TextBox();
            this.opcuaEnableCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            resources.ApplyResources(this.opcuaEnableCB, "opcuaEnableCB");
            this.opcuaEnableCB.Name = "opcuaEnableCB";
            this.opcuaEnableCB.UseVisualStyleBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.opcuaEnableCB);
            this.Controls.Add(this.opcuaPortTB);
            this.Controls.Add(this.opcuaPortLB);
            this.Controls.Add(this.deviceTypeTB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.descRTB);
            this.Controls.Add(this.descLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "UpdateControllerDevicePageControl";
            this.Load += new System.EventHandler(this.UpdateControllerDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

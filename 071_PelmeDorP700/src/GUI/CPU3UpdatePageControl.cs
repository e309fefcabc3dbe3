/*
 * Shows an existing CPU device record, read from the JToken in Tag, and turns the user's edits
 * back into a JObject. RenderUI fills the fields from that token and caches the translated error
 * texts. Check then reads the controls and builds the result. Check depends on RenderUI having run
 * first, because it uses those cached texts and the GUIStack owner window. The device type and OPC
 * UA port boxes are read-only, and the port is shown but not returned. CloseUI drops the injected
 * resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CPU3UpdatePageControl", Type = typeof(CPU3UpdatePageControl))]
    [ToolboxItem(false)]
    public class CPU3UpdatePageControl : UserControl, IAppUI
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [Mimevan.Tools.App.Local.AppResource()]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Read only in RenderUI to translate the error texts. CloseUI sets it to null, so RenderUI
        /// must not run again after CloseUI.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Check uses Peek() on this as the owner window of the empty-name error box.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Caption and message for the empty-name error. Both stay null until RenderUI has run.
        /// </summary>
        private string ErrorText;
        private string NameNULLText;

        private System.ComponentModel.IContainer components = null;
        private TextBox opcuaPortTB;
        private CheckBox opcuaEnableCB;
        private Label deviceNameLB;
        private Label deviceTypeLB;
        private TextBox deviceNameTB;
        private Label opcuaPortLB;
        private RichTextBox descRTB;
        private Label descLB;
        private TextBox deviceTypeTB;
        private TableLayoutPanel centerTLP;
        private Panel deviceTypeLBPanel;
        private Panel deviceTypeTBPanel;
        private Panel deviceNameLBPanel;
        private Panel deviceNameTBPanel;
        private Panel opcuaPortLBPanel;
        private Panel opcuaPortTBPanel;
        private Panel opcuaEnableCBPanel;
        private Panel descLBPanel;
        private Panel descTBPanel;
        private Panel redundancyCBPanel;
        private CheckBox redundancyCB;

        public CPU3UpdatePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Without a JToken in Tag the controls keep their designer values and the error texts
            // are not loaded.
            JToken jtoken = this.Tag as JToken;

            if (jtoken == null)
            {
                return;
            }

            string DeviceType = jtoken.Value<string>("DeviceType");
            string Name = jtoken.Value<string>("Name");
            string IPAddress = jtoken.Value<string>("IPAddress");
            string SubNetMask = jtoken.Value<string>("SubNetMask");
            string Gateway = jtoken.Value<string>("Gateway");
            string OPCUAPort = jtoken.Value<string>("OPCUAPort");
            // Value<bool> yields false when the key is absent, and Value<string> yields null.
            bool OPCUAEnable = jtoken.Value<bool>("OPCUAEnable");
            bool Redundance = jtoken.Value<bool>("Redundance");
            string Description = jtoken.Value<string>("Description");

            deviceTypeTB.Text = DeviceType;
            deviceNameTB.Text = Name;
            opcuaPortTB.Text = OPCUAPort;
            opcuaEnableCB.Checked = OPCUAEnable;
            redundancyCB.Checked = Redundance;
            descRTB.Text = Description;

            this.ErrorText = LanguageHelper.Translate("${P700.MessageType.Error}");
            this.NameNULLText = LanguageHelper.Translate("${P700.GUI.CPU.DeviceNameNULL}");
        }

        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        public JToken Check()
        {
            log.Debug("检查用户输入是否正确...");

            JToken result = null;

            JToken jtoken = this.Tag as JToken;
            if (jtoken == null)
            {
                log.Debug("检查完成");
                return result;
            }

            // The source record's "Id" is passed back under the key "DeviceId". The device type
            // and port are not read back from the controls.
            string ID = jtoken.Value<string>("Id");
            string Name = deviceNameTB.Text.Trim();
            bool OPCUAEnable = opcuaEnableCB.Checked;
            bool Redundance = redundancyCB.Checked;
            string Description = descRTB.Text.Trim();

            // A name of only spaces trims to "", so it is rejected here: the error box is shown
            // and null is returned instead of a JObject.
            if (string.IsNullOrEmpty(Name))
            {
                MessageBox.Show(this.GUIStack.Peek(), NameNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return result;
            }
            else if (Name.Length > 50)
            {
                // Longer names are cut without warning. For example, a 60-character name keeps its
                // first 50 characters.
                Name = Name.Substring(0, 50);
            }

            result = new JObject();
            result["DeviceId"] = ID;
            result["Name"] = Name;
            result["OPCUAEnable"] = OPCUAEnable;
            result["Redundance"] = Redundance;
            // An empty or whitespace-only description leaves the "Description" key out of the
            // result entirely.
            if (string.IsNullOrEmpty(Description) == false)
            {
                result["Description"] = Description;
            }

            log.Debug("检查完成");
            return result;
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPU3UpdatePageControl));
            this.opcuaPortTB = new System.Windows.Forms.TextBox();
            this.opcuaEnableCB = new System.Windows.Forms.CheckBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.opcuaPortLB = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.descLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deviceTypeLBPanel = new System.Windows.Forms.Panel();
            this.deviceTypeTBPanel = new System.Windows.Forms.Panel();
            this.deviceNameLBPanel = new System.Windows.Forms.Panel();
            this.deviceNameTBPanel = new System.Windows.Forms.Panel();
            this.opcuaPortLBPanel = new System.Windows.Forms.Panel();
            this.opcuaPortTBPanel = new System.Windows.Forms.Panel();
            this.opcuaEnableCBPanel = new System.Windows.Forms.Panel();
            this.descLBPanel = new System.Windows.Forms.Panel();
            this.descTBPanel = new System.Windows.Forms.Panel();
            this.redundancyCBPanel = new System.Windows.Forms.Panel();
            this.redundancyCB = new System.Windows.Forms.CheckBox();
            this.centerTLP.SuspendLayout();
            this.deviceTypeLBPanel.SuspendLayout();
            this.deviceTypeTBPanel.SuspendLayout();
            this.deviceNameLBPanel.SuspendLayout();
            this.deviceNameTBPanel.SuspendLayout();
            this.opcuaPortLBPanel.SuspendLayout();
            this.opcuaPortTBPanel.SuspendLayout();
            this.opcuaEnableCBPanel.SuspendLayout();
            this.descLBPanel.SuspendLayout();
            this.descTBPanel.SuspendLayout();
            this.redundancyCBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // opcuaPortTB
            // 
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            // 
            // opcuaEnableCB
            // 
            resources.ApplyResources(this.opcuaEnableCB, "opcuaEnableCB");
            this.opcuaEnableCB.Name = "opcuaEnableCB";
            this.opcuaEnableCB.UseVisualStyleBackColor = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // opcuaPortLB
            // 
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.deviceTypeLBPanel, 0, 0);
            this.centerTLP.Controls.Add(this.deviceTypeTBPanel, 1, 0);
            this.centerTLP.Controls.Add(this.deviceNameLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.deviceNameTBPanel, 1, 1);
            this.centerTLP.Controls.Add(this.opcuaPortLBPanel, 0, 2);
            this.centerTLP.Controls.Add(this.opcuaPortTBPanel, 1, 2);
            this.centerTLP.Controls.Add(this.opcuaEnableCBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.descLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.descTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.redundancyCBPanel, 1, 4);
            this.centerTLP.Name = "centerTLP";
            // 
            // deviceTypeLBPanel
            // 
            this.deviceTypeLBPanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypeLBPanel, "deviceTypeLBPanel");
            this.deviceTypeLBPanel.Name = "deviceTypeLBPanel";
            // 
            // deviceTypeTBPanel
            // 
            this.deviceTypeTBPanel.Controls.Add(this.deviceTypeTB);
            resources.ApplyResources(this.deviceTypeTBPanel, "deviceTypeTBPanel");
            this.deviceTypeTBPanel.Name = "deviceTypeTBPanel";
            // 
            // deviceNameLBPanel
            // 
            this.deviceNameLBPanel.Controls.Add(this.deviceNameLB);
            resources.ApplyResources(this.deviceNameLBPanel, "deviceNameLBPanel");
            this.deviceNameLBPanel.Name = "deviceNameLBPanel";
            // 
            // deviceNameTBPanel
            // 
            this.deviceNameTBPanel.Controls.Add(this.deviceNameTB);
            resources.ApplyResources(this.deviceNameTBPanel, "deviceNameTBPanel");
            this.deviceNameTBPanel.Name = "deviceNameTBPanel";
            // 
            // opcuaPortLBPanel
            // 
            this.opcuaPortLBPanel.Controls.Add(this.opcuaPortLB);
            resources.ApplyResources(this.opcuaPortLBPanel, "opcuaPortLBPanel");
            this.opcuaPortLBPanel.Name = "opcuaPortLBPanel";
            // 
            // opcuaPortTBPanel
            // 
            this.opcuaPortTBPanel.Controls.Add(this.opcuaPortTB);
            resources.ApplyResources(this.opcuaPortTBPanel, "opcuaPortTBPanel");
            this.opcuaPortTBPanel.Name = "opcuaPortTBPanel";
            // 
            // opcuaEnableCBPanel
            // 
            this.opcuaEnableCBPanel.Controls.Add(this.opcuaEnableCB);
            resources.ApplyResources(this.opcuaEnableCBPanel, "opcuaEnableCBPanel");
            this.opcuaEnableCBPanel.Name = "opcuaEnableCBPanel";
            // 
            // descLBPanel
            // 
            this.descLBPanel.Controls.Add(this.descLB);
            resources.ApplyResources(this.descLBPanel, "descLBPanel");
            this.descLBPanel.Name = "descLBPanel";
            // 
            // descTBPanel
            // 
            this.descTBPanel.Controls.Add(this.descRTB);
            resources.ApplyResources(this.descTBPanel, "descTBPanel");
            this.descTBPanel.Name = "descTBPanel";
            // 
            // redundancyCBPanel
            // 
            this.redundancyCBPanel.Controls.Add(this.redundancyCB);
            resources.ApplyResources(this.redundancyCBPanel, "redundancyCBPanel");
            this.redundancyCBPanel.Name = "redundancyCBPanel";
            // 
            // redundancyCB
            // 
            resources.ApplyResources(this.redundancyCB, "redundancyCB");
            this.redundancyCB.Name = "redundancyCB";
            this.redundancyCB.UseVisualStyleBackColor = true;
            // 
            // CPU3UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "CPU3UpdatePageControl";
            this.centerTLP.ResumeLayout(false);
            this.deviceTypeLBPanel.ResumeLayout(false);
            this.deviceTypeLBPanel.PerformLayout();
            this.deviceTypeTBPanel.ResumeLayout(false);
            this.deviceTypeTBPanel.PerformLayout();
            this.deviceNameLBPanel.ResumeLayout(false);
            this.deviceNameLBPanel.PerformLayout();
            this.deviceNameTBPanel.ResumeLayout(false);
            this.deviceNameTBPanel.PerformLayout();
            this.opcuaPortLBPanel.ResumeLayout(false);
            this.opcuaPortLBPanel.PerformLayout();
            this.opcuaPortTBPanel.ResumeLayout(false);
            this.opcuaPortTBPanel.PerformLayout();
            this.opcuaEnableCBPanel.ResumeLayout(false);
            this.descLBPanel.ResumeLayout(false);
            this.descLBPanel.PerformLayout();
            this.descTBPanel.ResumeLayout(false);
            this.redundancyCBPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

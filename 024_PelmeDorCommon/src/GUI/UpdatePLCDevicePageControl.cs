/*
 * Edits one PLC device held as JSON in the control's Tag. RenderUI runs on Load and copies the
 * device fields into the boxes. It turns the stored Brand value into a display name through
 * "/Config/PLC/GetBrandByValue", falling back to the raw value. CheckDevice validates input in a
 * fixed order: name present, name not repeated (asked of the server), slave id present, timeout
 * present. The first failure shows a warning and returns null. Otherwise it writes name, slave id,
 * timeout and description into the device JSON and returns it. CloseUI drops the injected server
 * client, language helper and GUI stack.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改设备控件
    /// </summary>
    [AppUI(Name = "UpdatePLCDevicePageControl", Type = typeof(UpdatePLCDevicePageControl))]
    public class UpdatePLCDevicePageControl : System.Windows.Forms.UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        private System.ComponentModel.IContainer components = null;

        public UpdatePLCDevicePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tag must be set before the control loads, since Load is what fills the boxes.
        /// </summary>
        private void UpdatePLCDevicePageControl_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

		public void RenderUI()
		{
			// If Tag is not a JToken the boxes keep whatever text they already hold.
			JToken device = this.Tag as JToken;
            if(device != null)
            {
                string name = device.Value<string>("Name");
                string brand = device.Value<string>("Brand");
                string deviceType = device.Value<string>("DeviceType");
                string slaveId = device.Value<string>("SlaveId");
                string timeout = device.Value<string>("Timeout");
                string description = device.Value<string>("Description");

                log.Debug("调用配置模块获取设备品牌");
                JToken brandJToken = null;
                // brandJToken is read right after Request() returns, so the result is used only if
                // the Success callback has run by then.
                this.ServerClient.CreateRequest("/Config/PLC/GetBrandByValue", brand)
                    .Success((object brandObject) =>
                    {
                        log.Debug("配置模块成功获取设备品牌");
                        brandJToken = brandObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取设备品牌");
                    })
                    .Request();

                // With a response such as {"Name": X}, X is shown. If the request fails or returns
                // a non-JToken, the raw Brand value from the device is shown instead.
                string brandName = brand;
                if (brandJToken != null)
                {
                    brandName = brandJToken.Value<string>("Name");
                }

                this.nameTB.Text = name;
                this.brandTB.Text = brandName;
                this.deviceTypeTB.Text = deviceType;
                this.slaveIdTB.Text = slaveId;
                this.timeoutTB.Text = timeout;
                this.descriptionRTB.Text = description;
            }
		}

        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        // 验证设备输入的方法
        public JToken CheckDevice()
        {
            log.Debug("检查用户输入的数据是否正确...");
            string warningHead = this.LanguageHelper.Translate("${PLC.MessageType.Warning}");
            string nameNULL = this.LanguageHelper.Translate("${PLC.GUI.DeviceNameNULL}");
            string nameRepeat = this.LanguageHelper.Translate("${PLC.GUI.DeviceNameRepeat}");
            string slaveIdNULL = this.LanguageHelper.Translate("${PLC.GUI.DeviceSlaveIDNULL}");
            string timeoutNULL = this.LanguageHelper.Translate("${PLC.GUI.DeviceTimeoutNULL}");

            JToken device = null;
            string message = null;

            string name = this.nameTB.Text.Trim();
            string brand = this.brandTB.Text.Trim();
            string deviceType = this.deviceTypeTB.Text.Trim();
            string slaveIdString = this.slaveIdTB.Text.Trim();
            string timeoutString = this.timeoutTB.Text.Trim();
            string description = this.descriptionRTB.Text.Trim();

            if (name == null || name.Length < 1)
            {
                message = nameNULL;
            }
            else
            {
                log.Debug("调用全局变量管理模块检查设备名称是否重复");
                bool repeat = false;
                JToken repeatRequest = new JObject();
                repeatRequest["Name"] = name;
                // When Tag is a device with a non-empty Id, that Id is sent as DataId alongside
                // the name in the repeat check.
                JToken i_device = this.Tag as JToken;
                if(i_device != null)
                {
                    string deviceId = i_device.Value<string>("Id");
                    if(deviceId != null && deviceId.Length > 0)
                    {
                        repeatRequest["DataId"] = deviceId;
                    }
                }

                this.ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", repeatRequest)
                    .Success((object repeatObject) =>
                    {
                        log.Debug("全局变量管理模块成功检查设备名称是否重复");
                        // If the request fails, repeat stays false and validation goes on as if
                        // the name were not repeated.
                        repeat = (bool)repeatObject;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功检查设备名称是否重复");
                    })
                    .Request();

                if (repeat)
                {
                    message = nameRepeat;
                }
                else if (slaveIdString == null || slaveIdString.Length < 1)
                {
                    message = slaveIdNULL;
                }
                else
                {
                    // The text is parsed and later stored back as a string. For example, "007"
                    // becomes 7 and is saved as "7". int.Parse throws for text that is not a
                    // 32-bit integer, such as "3000000000".
                    int slaveId = int.Parse(slaveIdString);
                    if (timeoutString == null || timeoutString.Length < 1)
                    {
                        message = timeoutNULL;
                    }
                    else
                    {
                        int timeout = int.Parse(timeoutString);

                        // Changes are written into the Tag object itself, the same JToken the form
                        // passed in. This happens before any update request is sent. A fresh
                        // JObject is made only when Tag holds no device.
                        device = this.Tag as JToken;
                        if (device == null)
                        {
                            device = new JObject();
                            device["OrderNumber"] = 0;
                        }

                        device["Name"] = name;
                        device["SlaveId"] = slaveId.ToString();
                        device["Timeout"] = timeout.ToString();
                        device["Description"] = description;
                    }
                }
            }
            log.Debug("检查完成");

            // At most one message is ever set, because each check sits in the else branch of the
            // one before.
            if(message != null && message.Length > 0)
            {
                // The warning is owned by the top window of the GUI stack. A null return tells the
                // caller that nothing valid was produced.
                MessageBox.Show(this.GUIStack.Peek(), message, warningHead, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                return device;
            }
        }

        /// <summary>
        /// 清除所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatePLCDevicePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.brandLB = new System.Windows.Forms.Label();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.slaveIdLB = new System.Windows.Forms.Label();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.descritpionLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.VariableNameBox2();
            this.brandTB = new System.Windows.Forms.TextBox();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.slaveIdTB = new System.Windows.Forms.IntegerBox();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.descriptionRTB = new System.Windows.Forms.RichTextBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // brandLB
            // 
            resources.ApplyResources(this.brandLB, "brandLB");
            this.brandLB.Name = "brandLB";
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // slaveIdLB
            // 
            resources.ApplyResources(this.slaveIdLB, "slaveIdLB");
            this.slaveIdLB.Name = "slaveIdLB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // descritpionLB
            // 
            resources.ApplyResources(this.descritpionLB, "descritpionLB");
            this.descritpionLB.Name = "descritpionLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ShortcutsEnabled = false;
            // 
            // brandTB
            // 
            resources.ApplyResources(this.brandTB, "brandTB");
            this.brandTB.Name = "brandTB";
            this.brandTB.ReadOnly = true;
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // slaveIdTB
            // 
            resources.ApplyResources(this.slaveIdTB, "slaveIdTB");
            this.slaveIdTB.Name = "slaveIdTB";
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            // 
            // descriptionRTB
            // 
            resources.ApplyResources(this.descriptionRTB, "descriptionRTB");
            this.descriptionRTB.Name = "descriptionRTB";
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // UpdatePLCDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.descriptionRTB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.slaveIdTB);
            this.Controls.Add(this.deviceTypeTB);
            this.Controls.Add(this.brandTB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.descritpionLB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.slaveIdLB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.brandLB);
            this.Controls.Add(this.nameLB);
            this.Name = "UpdatePLCDevicePageControl";
            this.Load += new System.EventHandler(this.UpdatePLCDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.Label brandLB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.Label slaveIdLB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label descritpionLB;
        private VariableNameBox2 nameTB;
        private System.Windows.Forms.TextBox brandTB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.RichTextBox descriptionRTB;
        private IntegerBox slaveIdTB;
        private IntegerBox timeoutTB;
        private Label timeoutUnitLB;
    }
}

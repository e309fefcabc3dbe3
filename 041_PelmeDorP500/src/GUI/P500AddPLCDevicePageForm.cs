/*
 * Shows a modal dialog for adding one device under a hub. It picks a Modbus entry control or a
 * general PLC entry control by the Brand in the JToken placed in Tag before the dialog is shown.
 * Load calls RenderUI, which docks the chosen control into markPanel. OK asks that same control
 * for the checked device and sends it to the business endpoint for adding, and closing the form
 * releases the server client. Tag is read again on OK, so its Brand must stay the same between
 * Load and the click.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using PelmeDor.Common.GUI;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// The registered name is the one P500PLCDeviceHubTreeNode passes to GetAppBean when its add
    /// menu item is clicked.
    /// </summary>
    [AppUI(Name = "P500AddPLCDevicePageForm", Type = typeof(P500AddPLCDevicePageForm))]
    public class P500AddPLCDevicePageForm : Form, IAppUI,  IAppUIRender,  IAppUICloser
    {
        /// <summary>
        /// Set at the start of okBtn_Click's work and cleared at its end, so a click that arrives
        /// while it is true only writes the log lines.
        /// </summary>
        bool ShieldEvent = false;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("UpdatePLCDevicePageControl")]
        public UpdatePLCDevicePageControl PLCPageControl;
        [AppResource("UpdateModbusDevicePageControl")]
        public UpdateModbusDevicePageControl ModbusPageControl;

        public void RenderUI()
        {
            // Tag holds what the hub built: ParentId, Brand and DeviceType. A missing Tag or an
            // empty Brand leaves markPanel empty, so the dialog shows only its buttons.
            Newtonsoft.Json.Linq.JToken deviceJToken = Tag as Newtonsoft.Json.Linq.JToken;
            if (deviceJToken != null)
            {
                string Brand = deviceJToken.Value<string>("Brand");
                if (string.IsNullOrEmpty(Brand))
                {
                    return;
                }

                // Only the exact string "Modbus" picks the Modbus control; every other brand, such
                // as Siemens or Mitsubishi, shares the PLC control, and either control receives
                // the same JToken in its Tag.
                if (Brand == "Modbus")
                {
                    ModbusPageControl.Tag = deviceJToken;
                    ModbusPageControl.Dock = DockStyle.Fill;

                    markPanel.Controls.Add(ModbusPageControl);
                }
                else
                {
                    PLCPageControl.Tag = deviceJToken;
                    PLCPageControl.Dock = DockStyle.Fill;

                    markPanel.Controls.Add(PLCPageControl);
                }


                
            }
        }
        public void CloseUI()
        {
            // Runs from FormClosing, whichever way the form is closed.
            ServerClient = null;
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
        private TableLayoutPanel contentTLP;
        private Panel markPanel;



        

        public P500AddPLCDevicePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the page control is placed only after the
        /// caller has set Tag and called ShowDialog.
        /// </summary>
        private void UpdatePLCDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdatePLCDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e) 
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加PLC设备的按钮点击事件...");

            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Brand is read from the original Tag to choose the control, and then deviceJToken
                // is replaced by what that control's CheckDevice returns; a null return sends
                // nothing and leaves the dialog open for correction.
                Newtonsoft.Json.Linq.JToken deviceJToken = Tag as Newtonsoft.Json.Linq.JToken;
                if (deviceJToken != null)
                {
                    string Brand = deviceJToken.Value<string>("Brand");
                    if (!string.IsNullOrEmpty(Brand))
                    {
                        if (Brand == "Modbus")
                        {
                             deviceJToken = ModbusPageControl.CheckDevice();
                        }
                        else
                        {
                             deviceJToken = PLCPageControl.CheckDevice();
                        }

                       
                        if (deviceJToken != null)
                        {
                            log.Debug("调用业务模块添加P500PLC设备");
                            // The outcome leaves the Success callback only through this local,
                            // which is read once Request() has returned.
                            bool added = false;
                            ServerClient.CreateRequest("/Business/P500PLC/AddDevice", deviceJToken)
                                .Success(deviceIdObject =>
                                {
                                    log.Debug("业务模块成功添加P500PLC设备");
                                    // A failed store is rolled back and answered with a null id.
                                    added = deviceIdObject != null;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "业务模块未能成功添加P500PLC设备");
                                    // The error is shown over this dialog with a translated
                                    // caption, and the user can press OK again because ShieldEvent
                                    // is cleared below.
                                    MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${PLC.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                })
                                .Request();
                            // The form closes only when the device was added; otherwise it stays
                            // open with the entries.
                            if (added)
                            {
                                Close();
                            }
                        }
                    }

                }
                // Cleared on every path that got past the guard, including an empty Brand or a
                // null CheckDevice result.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        





        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(P500AddPLCDevicePageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.contentTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddPLCDevicePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdatePLCDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdatePLCDevicePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}

namespace ValriNia.P600.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [Mimevan.Tools.UI.Local.AppUIAttribute(
        Name = nameof(PU620DeviceDetailAPageForm),
        Type = typeof(PU620DeviceDetailAPageForm))]
    public class PU620DeviceDetailAPageForm : System.Windows.Forms.Form, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser
    {
        [Mimevan.Tools.App.Local.AppResource("UserRole")]
        public int UserRole;

        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620DeviceDetailAPageControl))]
        public PU620DeviceDetailAPageControl DeviceDetailPageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620ETHAPageControl))]
        public PU620ETHAPageControl ETHPageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620UpdateFirmwarePageControl))]
        public PU620UpdateFirmwarePageControl FirmwarePageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620DeviceControlAPageControl))]
        public PU620DeviceControlAPageControl DeviceControlPageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620DeviceActiveAPageControl))]
        public PU620DeviceActiveAPageControl DeviceActivePageControl;

        public void RenderUI()
        {
            this.GUIStack.Push(this);
            if (this.UserRole >= 4)
            {
                this.tabControl.Controls.Remove(this.activationTP);
            }
        }

        public void CloseUI()
        {
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            if (this.DeviceDetailPageControl != null)
            {
                this.DeviceDetailPageControl.CloseUI();
                this.DeviceDetailPageControl = null;
            }

            if (this.ETHPageControl != null)
            {
                this.ETHPageControl.CloseUI();
                this.ETHPageControl = null;
            }

            if (this.FirmwarePageControl != null)
            {
                this.FirmwarePageControl.CloseUI();
                this.FirmwarePageControl = null;
            }

            if (this.DeviceControlPageControl != null)
            {
                this.DeviceControlPageControl.CloseUI();
                this.DeviceControlPageControl = null;
            }

            if (this.DeviceActivePageControl != null)
            {
                this.DeviceActivePageControl.CloseUI();
                this.DeviceActivePageControl = null;
            }
        }

        private System.ComponentModel.IContainer components = null;

        public PU620DeviceDetailAPageForm()
        {
            this.InitializeComponent();
        }

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                var configToken = this.Tag as Newtonsoft.Json.Linq.JToken;
                if (configToken != null)
                {
                    int index = this.tabControl.SelectedIndex;
                    var page = index >= 0 ? this.tabControl.TabPages[index] : null;
                    if (page != null)
                    {
                        if (page == this.deviceDetailTP)
                        {
                            if (page.Controls.Contains(this.DeviceDetailPageControl) == false)
                            {
                                this.DeviceDetailPageControl.Tag = configToken;
                                this.DeviceDetailPageControl.RenderUI();
                                this.DeviceDetailPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceDetailPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceDetailPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.ethTP)
                        {
                            if (page.Controls.Contains(this.ETHPageControl) == false)
                            {
                                this.ETHPageControl.Tag = configToken;
                                this.ETHPageControl.RenderUI();
                                this.ETHPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.ETHPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.ETHPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.firmwareTP)
                        {
                            if (page.Controls.Contains(this.FirmwarePageControl) == false)
                            {
                                this.FirmwarePageControl.Tag = configToken;
                                this.FirmwarePageControl.RenderUI();
                                this.FirmwarePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.FirmwarePageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.FirmwarePageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.deviceControlTP)
                        {
                            if (page.Controls.Contains(this.DeviceControlPageControl) == false)
                            {
                                this.DeviceControlPageControl.Tag = configToken;
                                this.DeviceControlPageControl.RenderUI();
                                this.DeviceControlPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceControlPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceControlPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.activationTP)
                        {
                            if (page.Controls.Contains(this.DeviceActivePageControl) == false)
                            {
                                this.DeviceActivePageControl.Tag = configToken;
                                this.DeviceActivePageControl.RenderUI();
                                this.DeviceActivePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceActivePageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceActivePageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else
                        {
                            log.Error("无法识别的TAB页");
                        }
                    }
                }

                this.ShieldEvent = false;
            }
        }

        private void PU620DeviceDetailAPageForm_Load(object sender, System.EventArgs e)
        {
            this.RenderUI();
        }

        private void PU620DeviceDetailAPageForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void PU620DeviceDetailAPageForm_Shown(object sender, System.EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                var configToken = this.Tag as Newtonsoft.Json.Linq.JToken;
                if (configToken != null)
                {
                    var page = this.tabControl.SelectedTab;
                    if (page != null)
                    {
                        if (page == this.deviceDetailTP)
                        {
                            if (page.Controls.Contains(this.DeviceDetailPageControl) == false)
                            {
                                this.DeviceDetailPageControl.Tag = configToken;
                                this.DeviceDetailPageControl.RenderUI();
                                this.DeviceDetailPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceDetailPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceDetailPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.ethTP)
                        {
                            if (page.Controls.Contains(this.ETHPageControl) == false)
                            {
                                this.ETHPageControl.Tag = configToken;
                                this.ETHPageControl.RenderUI();
                                this.ETHPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.ETHPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.ETHPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.firmwareTP)
                        {
                            if (page.Controls.Contains(this.FirmwarePageControl) == false)
                            {
                                this.FirmwarePageControl.Tag = configToken;
                                this.FirmwarePageControl.RenderUI();
                                this.FirmwarePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.FirmwarePageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.FirmwarePageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.deviceControlTP)
                        {
                            if (page.Controls.Contains(this.DeviceControlPageControl) == false)
                            {
                                this.DeviceControlPageControl.Tag = configToken;
                                this.DeviceControlPageControl.RenderUI();
                                this.DeviceControlPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceControlPageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceControlPageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else if (page == this.activationTP)
                        {
                            if (page.Controls.Contains(this.DeviceActivePageControl) == false)
                            {
                                this.DeviceActivePageControl.Tag = configToken;
                                this.DeviceActivePageControl.RenderUI();
                                this.DeviceActivePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                this.DeviceActivePageControl.Margin = new System.Windows.Forms.Padding(0);
                                page.SuspendLayout();
                                page.Controls.Add(this.DeviceActivePageControl);
                                page.ResumeLayout(true);
                            }
                        }
                        else
                        {
                            log.Error("无法识别的TAB页");
                        }
                    }
                }

                this.ShieldEvent = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU620DeviceDetailAPageForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.deviceDetailTP = new System.Windows.Forms.TabPage();
            this.ethTP = new System.Windows.Forms.TabPage();
            this.firmwareTP = new System.Windows.Forms.TabPage();
            this.deviceControlTP = new System.Windows.Forms.TabPage();
            this.activationTP = new System.Windows.Forms.TabPage();
            this.registerTabPage = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // tabControl
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.deviceDetailTP);
            this.tabControl.Controls.Add(this.ethTP);
            this.tabControl.Controls.Add(this.firmwareTP);
            this.tabControl.Controls.Add(this.deviceControlTP);
            this.tabControl.Controls.Add(this.activationTP);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // deviceDetailTP
            resources.ApplyResources(this.deviceDetailTP, "deviceDetailTP");
            this.deviceDetailTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.deviceDetailTP.Name = "deviceDetailTP";
            // ethTP
            resources.ApplyResources(this.ethTP, "ethTP");
            this.ethTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.ethTP.Name = "ethTP";
            // firmwareTP
            resources.ApplyResources(this.firmwareTP, "firmwareTP");
            this.firmwareTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.firmwareTP.Name = "firmwareTP";
            // deviceControlTP
            resources.ApplyResources(this.deviceControlTP, "deviceControlTP");
            this.deviceControlTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.deviceControlTP.Name = "deviceControlTP";
            // activationTP
            resources.ApplyResources(this.activationTP, "activationTP");
            this.activationTP.Name = "activationTP";
            this.activationTP.UseVisualStyleBackColor = true;
            // registerTabPage
            resources.ApplyResources(this.registerTabPage, "registerTabPage");
            this.registerTabPage.Name = "registerTabPage";
            this.registerTabPage.UseVisualStyleBackColor = true;
            // PU620DeviceDetailAPageForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = nameof(PU620DeviceDetailAPageForm);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PU620DeviceDetailAPageForm_FormClosing);
            this.Load += new System.EventHandler(this.PU620DeviceDetailAPageForm_Load);
            this.Shown += new System.EventHandler(this.PU620DeviceDetailAPageForm_Shown);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage registerTabPage;
        private System.Windows.Forms.TabPage deviceDetailTP;
        private System.Windows.Forms.TabPage ethTP;
        private System.Windows.Forms.TabPage firmwareTP;
        private bool ShieldEvent = false;
        private System.Windows.Forms.TabPage deviceControlTP;
        private System.Windows.Forms.TabPage activationTP;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}

namespace ValriNia.P600.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [Mimevan.Tools.UI.Local.AppUIAttribute(
        Name = nameof(PU620DeviceControlAPageControl),
        Type = typeof(PU620DeviceControlAPageControl))]
    public class PU620DeviceControlAPageControl : System.Windows.Forms.UserControl, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser
    {
        [Mimevan.Tools.App.Local.AppResource(nameof(PU620DeviceLogPageControl))]
        public PU620DeviceLogPageControl DeviceLogPageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620RestartDevicePageControl))]
        public PU620RestartDevicePageControl RestartDevicePageControl;

        [Mimevan.Tools.App.Local.AppResource(nameof(PU620ResetDevicePageControl))]
        public PU620ResetDevicePageControl ResetDevicePageControl;

        public void RenderUI()
        {
            var configToken = this.Tag as Newtonsoft.Json.Linq.JToken;
            if (configToken == null)
            {
                return;
            }

            // deviceLog
            {
                this.DeviceLogPageControl.Tag = configToken;
                this.DeviceLogPageControl.RenderUI();
                this.DeviceLogPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.DeviceLogPageControl.Margin = new System.Windows.Forms.Padding(0);
                this.deviceLogPanel.Controls.Add(this.DeviceLogPageControl);
            }

            // restart
            {
                this.RestartDevicePageControl.Tag = configToken;
                this.RestartDevicePageControl.RenderUI();
                this.RestartDevicePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.RestartDevicePageControl.Margin = new System.Windows.Forms.Padding(0);
                this.restartPanel.Controls.Add(this.RestartDevicePageControl);
            }

            // reset
            {
                this.ResetDevicePageControl.Tag = configToken;
                this.ResetDevicePageControl.RenderUI();
                this.ResetDevicePageControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.ResetDevicePageControl.Margin = new System.Windows.Forms.Padding(0);
                this.resetPanel.Controls.Add(this.ResetDevicePageControl);
            }
        }

        public void CloseUI()
        {
            if (this.DeviceLogPageControl != null)
            {
                this.DeviceLogPageControl.CloseUI();
                this.DeviceLogPageControl = null;
            }

            if (this.RestartDevicePageControl != null)
            {
                this.RestartDevicePageControl.CloseUI();
                this.RestartDevicePageControl = null;
            }

            if (this.ResetDevicePageControl != null)
            {
                this.ResetDevicePageControl.CloseUI();
                this.ResetDevicePageControl = null;
            }
        }

        private System.ComponentModel.IContainer components = null;

        public PU620DeviceControlAPageControl()
        {
            this.InitializeComponent();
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

        private void InitializeComponent()
        {
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deviceLogPanel = new System.Windows.Forms.Panel();
            this.restartPanel = new System.Windows.Forms.Panel();
            this.resetPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.SuspendLayout();
            // centerTLP
            this.centerTLP.ColumnCount = 1;
            this.centerTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.centerTLP.Controls.Add(this.deviceLogPanel, 0, 1);
            this.centerTLP.Controls.Add(this.restartPanel, 0, 3);
            this.centerTLP.Controls.Add(this.resetPanel, 0, 5);
            this.centerTLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerTLP.Location = new System.Drawing.Point(0, 0);
            this.centerTLP.Name = "centerTLP";
            this.centerTLP.RowCount = 7;
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.centerTLP.Size = new System.Drawing.Size(400, 345);
            this.centerTLP.TabIndex = 0;
            // deviceLogPanel
            this.deviceLogPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceLogPanel.Location = new System.Drawing.Point(0, 10);
            this.deviceLogPanel.Margin = new System.Windows.Forms.Padding(0);
            this.deviceLogPanel.Name = "deviceLogPanel";
            this.deviceLogPanel.Size = new System.Drawing.Size(400, 45);
            this.deviceLogPanel.TabIndex = 0;
            // restartPanel
            this.restartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.restartPanel.Location = new System.Drawing.Point(0, 65);
            this.restartPanel.Margin = new System.Windows.Forms.Padding(0);
            this.restartPanel.Name = "restartPanel";
            this.restartPanel.Size = new System.Drawing.Size(400, 130);
            this.restartPanel.TabIndex = 1;
            // resetPanel
            this.resetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resetPanel.Location = new System.Drawing.Point(0, 205);
            this.resetPanel.Margin = new System.Windows.Forms.Padding(0);
            this.resetPanel.Name = "resetPanel";
            this.resetPanel.Size = new System.Drawing.Size(400, 130);
            this.resetPanel.TabIndex = 2;
            // PU620DeviceControlAPageControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = nameof(PU620DeviceControlAPageControl);
            this.Size = new System.Drawing.Size(400, 345);
            this.centerTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel deviceLogPanel;
        private System.Windows.Forms.Panel restartPanel;
        private System.Windows.Forms.Panel resetPanel;

        #endregion

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}

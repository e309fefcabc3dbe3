using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P700
{
	public partial class CM730ManageForm : Form
	{
		private IContainer components = null;

		private TabPage firmwareTB;

		private TabPage deviceCommonTB;

		private TabControl tabControl;

		private TabPage deviceActivationTB;

		private TabPage deviceSafeTB;

		private SaveFileDialog deviceLogSFD;

		private OpenFileDialog upgradeFirmwareOFD;

		private Panel deviceActivationPanel;

		private Label laveTimeUnitLB;

		private Button actBtn;

		private TextBox actCodeTB;

		private Label infoLB;

		private TextBox laveTimeTB;

		private Label laveTimeLB;

		private TextBox actStatusTB;

		private Label actStatusLB;

		private Panel deviceCommonPanel;

		private GroupBox deviceLogGB;

		private Button downloadLogBtn;

		private GroupBox switchHostGB;

		private Button switchHostBtn;

		private GroupBox blinkGB;

		private Button blinkBtn;

		private Label blinkTimeUnitLB;

		private Label blinkTimeLB;

		private TextBox blinkTimeTB;

		private Panel upgradeFirmwarePanel;

		private TextBox updateHardwareVersionTB;

		private Label updateHardwareVersionLB;

		private TextBox nowHardwareVersionTB;

		private Label nowHardwareVersionLB;

		private Button updateBtn;

		private Button openFileBtn;

		private TextBox updateFileTB;

		private Label updateFileLB;

		private TextBox updateSoftwareVersionTB;

		private Label updateSoftwareVersionLB;

		private TextBox nowSoftwareVersionTB;

		private Label nowSoftwareVersionLB;

		private Panel deviceSafePanel;

		private GroupBox deviceReboootGB;

		private GroupBox deviceResetGB;

		private Button resetBtn;

		private Button rebootPLCBtn;

		private Label deviceResetLB;

		private Label deviceRestartLB;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CM730ManageForm));
			this.firmwareTB = new TabPage();
			this.upgradeFirmwarePanel = new Panel();
			this.updateHardwareVersionTB = new TextBox();
			this.updateHardwareVersionLB = new Label();
			this.nowHardwareVersionTB = new TextBox();
			this.nowHardwareVersionLB = new Label();
			this.updateBtn = new Button();
			this.openFileBtn = new Button();
			this.updateFileTB = new TextBox();
			this.updateFileLB = new Label();
			this.updateSoftwareVersionTB = new TextBox();
			this.updateSoftwareVersionLB = new Label();
			this.nowSoftwareVersionTB = new TextBox();
			this.nowSoftwareVersionLB = new Label();
			this.deviceCommonTB = new TabPage();
			this.deviceCommonPanel = new Panel();
			this.deviceLogGB = new GroupBox();
			this.downloadLogBtn = new Button();
			this.switchHostGB = new GroupBox();
			this.switchHostBtn = new Button();
			this.blinkGB = new GroupBox();
			this.blinkBtn = new Button();
			this.blinkTimeUnitLB = new Label();
			this.blinkTimeLB = new Label();
			this.blinkTimeTB = new TextBox();
			this.tabControl = new TabControl();
			this.deviceActivationTB = new TabPage();
			this.deviceActivationPanel = new Panel();
			this.laveTimeUnitLB = new Label();
			this.actBtn = new Button();
			this.actCodeTB = new TextBox();
			this.infoLB = new Label();
			this.laveTimeTB = new TextBox();
			this.laveTimeLB = new Label();
			this.actStatusTB = new TextBox();
			this.actStatusLB = new Label();
			this.deviceSafeTB = new TabPage();
			this.deviceSafePanel = new Panel();
			this.deviceReboootGB = new GroupBox();
			this.deviceRestartLB = new Label();
			this.rebootPLCBtn = new Button();
			this.deviceResetGB = new GroupBox();
			this.deviceResetLB = new Label();
			this.resetBtn = new Button();
			this.deviceLogSFD = new SaveFileDialog();
			this.upgradeFirmwareOFD = new OpenFileDialog();
			this.firmwareTB.SuspendLayout();
			this.upgradeFirmwarePanel.SuspendLayout();
			this.deviceCommonTB.SuspendLayout();
			this.deviceCommonPanel.SuspendLayout();
			this.deviceLogGB.SuspendLayout();
			this.switchHostGB.SuspendLayout();
			this.blinkGB.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.deviceActivationTB.SuspendLayout();
			this.deviceActivationPanel.SuspendLayout();
			this.deviceSafeTB.SuspendLayout();
			this.deviceSafePanel.SuspendLayout();
			this.deviceReboootGB.SuspendLayout();
			this.deviceResetGB.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.firmwareTB, "firmwareTB");
			this.firmwareTB.Controls.Add(this.upgradeFirmwarePanel);
			this.firmwareTB.Name = "firmwareTB";
			this.firmwareTB.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.upgradeFirmwarePanel, "upgradeFirmwarePanel");
			this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionTB);
			this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionLB);
			this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionTB);
			this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionLB);
			this.upgradeFirmwarePanel.Controls.Add(this.updateBtn);
			this.upgradeFirmwarePanel.Controls.Add(this.openFileBtn);
			this.upgradeFirmwarePanel.Controls.Add(this.updateFileTB);
			this.upgradeFirmwarePanel.Controls.Add(this.updateFileLB);
			this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionTB);
			this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionLB);
			this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionTB);
			this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionLB);
			this.upgradeFirmwarePanel.Name = "upgradeFirmwarePanel";
			resources.ApplyResources(this.updateHardwareVersionTB, "updateHardwareVersionTB");
			this.updateHardwareVersionTB.Name = "updateHardwareVersionTB";
			this.updateHardwareVersionTB.ReadOnly = true;
			resources.ApplyResources(this.updateHardwareVersionLB, "updateHardwareVersionLB");
			this.updateHardwareVersionLB.Name = "updateHardwareVersionLB";
			resources.ApplyResources(this.nowHardwareVersionTB, "nowHardwareVersionTB");
			this.nowHardwareVersionTB.Name = "nowHardwareVersionTB";
			this.nowHardwareVersionTB.ReadOnly = true;
			resources.ApplyResources(this.nowHardwareVersionLB, "nowHardwareVersionLB");
			this.nowHardwareVersionLB.Name = "nowHardwareVersionLB";
			resources.ApplyResources(this.updateBtn, "updateBtn");
			this.updateBtn.Name = "updateBtn";
			this.updateBtn.UseVisualStyleBackColor = true;
			this.updateBtn.Click += new EventHandler(this.updateBtn_Click);
			resources.ApplyResources(this.openFileBtn, "openFileBtn");
			this.openFileBtn.Name = "openFileBtn";
			this.openFileBtn.UseVisualStyleBackColor = true;
			this.openFileBtn.Click += new EventHandler(this.openFileBtn_Click);
			resources.ApplyResources(this.updateFileTB, "updateFileTB");
			this.updateFileTB.Name = "updateFileTB";
			this.updateFileTB.ReadOnly = true;
			resources.ApplyResources(this.updateFileLB, "updateFileLB");
			this.updateFileLB.Name = "updateFileLB";
			resources.ApplyResources(this.updateSoftwareVersionTB, "updateSoftwareVersionTB");
			this.updateSoftwareVersionTB.Name = "updateSoftwareVersionTB";
			this.updateSoftwareVersionTB.ReadOnly = true;
			resources.ApplyResources(this.updateSoftwareVersionLB, "updateSoftwareVersionLB");
			this.updateSoftwareVersionLB.Name = "updateSoftwareVersionLB";
			resources.ApplyResources(this.nowSoftwareVersionTB, "nowSoftwareVersionTB");
			this.nowSoftwareVersionTB.Name = "nowSoftwareVersionTB";
			this.nowSoftwareVersionTB.ReadOnly = true;
			resources.ApplyResources(this.nowSoftwareVersionLB, "nowSoftwareVersionLB");
			this.nowSoftwareVersionLB.Name = "nowSoftwareVersionLB";
			resources.ApplyResources(this.deviceCommonTB, "deviceCommonTB");
			this.deviceCommonTB.Controls.Add(this.deviceCommonPanel);
			this.deviceCommonTB.Name = "deviceCommonTB";
			this.deviceCommonTB.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.deviceCommonPanel, "deviceCommonPanel");
			this.deviceCommonPanel.Controls.Add(this.deviceLogGB);
			this.deviceCommonPanel.Controls.Add(this.switchHostGB);
			this.deviceCommonPanel.Controls.Add(this.blinkGB);
			this.deviceCommonPanel.Name = "deviceCommonPanel";
			resources.ApplyResources(this.deviceLogGB, "deviceLogGB");
			this.deviceLogGB.Controls.Add(this.downloadLogBtn);
			this.deviceLogGB.Name = "deviceLogGB";
			this.deviceLogGB.TabStop = false;
			resources.ApplyResources(this.downloadLogBtn, "downloadLogBtn");
			this.downloadLogBtn.Name = "downloadLogBtn";
			this.downloadLogBtn.UseVisualStyleBackColor = true;
			this.downloadLogBtn.Click += new EventHandler(this.downloadLogBtn_Click);
			resources.ApplyResources(this.switchHostGB, "switchHostGB");
			this.switchHostGB.Controls.Add(this.switchHostBtn);
			this.switchHostGB.Name = "switchHostGB";
			this.switchHostGB.TabStop = false;
			resources.ApplyResources(this.switchHostBtn, "switchHostBtn");
			this.switchHostBtn.Name = "switchHostBtn";
			this.switchHostBtn.UseVisualStyleBackColor = true;
			this.switchHostBtn.Click += new EventHandler(this.switchHostBtn_Click);
			resources.ApplyResources(this.blinkGB, "blinkGB");
			this.blinkGB.Controls.Add(this.blinkBtn);
			this.blinkGB.Controls.Add(this.blinkTimeUnitLB);
			this.blinkGB.Controls.Add(this.blinkTimeLB);
			this.blinkGB.Controls.Add(this.blinkTimeTB);
			this.blinkGB.Name = "blinkGB";
			this.blinkGB.TabStop = false;
			resources.ApplyResources(this.blinkBtn, "blinkBtn");
			this.blinkBtn.Name = "blinkBtn";
			this.blinkBtn.UseVisualStyleBackColor = true;
			this.blinkBtn.Click += new EventHandler(this.blinkBtn_Click);
			resources.ApplyResources(this.blinkTimeUnitLB, "blinkTimeUnitLB");
			this.blinkTimeUnitLB.Name = "blinkTimeUnitLB";
			resources.ApplyResources(this.blinkTimeLB, "blinkTimeLB");
			this.blinkTimeLB.Name = "blinkTimeLB";
			resources.ApplyResources(this.blinkTimeTB, "blinkTimeTB");
			this.blinkTimeTB.Name = "blinkTimeTB";
			this.blinkTimeTB.KeyPress += new KeyPressEventHandler(this.blinkTimeTB_KeyPress);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.deviceCommonTB);
			this.tabControl.Controls.Add(this.deviceActivationTB);
			this.tabControl.Controls.Add(this.firmwareTB);
			this.tabControl.Controls.Add(this.deviceSafeTB);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			resources.ApplyResources(this.deviceActivationTB, "deviceActivationTB");
			this.deviceActivationTB.Controls.Add(this.deviceActivationPanel);
			this.deviceActivationTB.Name = "deviceActivationTB";
			this.deviceActivationTB.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.deviceActivationPanel, "deviceActivationPanel");
			this.deviceActivationPanel.Controls.Add(this.laveTimeUnitLB);
			this.deviceActivationPanel.Controls.Add(this.actBtn);
			this.deviceActivationPanel.Controls.Add(this.actCodeTB);
			this.deviceActivationPanel.Controls.Add(this.infoLB);
			this.deviceActivationPanel.Controls.Add(this.laveTimeTB);
			this.deviceActivationPanel.Controls.Add(this.laveTimeLB);
			this.deviceActivationPanel.Controls.Add(this.actStatusTB);
			this.deviceActivationPanel.Controls.Add(this.actStatusLB);
			this.deviceActivationPanel.Name = "deviceActivationPanel";
			resources.ApplyResources(this.laveTimeUnitLB, "laveTimeUnitLB");
			this.laveTimeUnitLB.Name = "laveTimeUnitLB";
			resources.ApplyResources(this.actBtn, "actBtn");
			this.actBtn.Name = "actBtn";
			this.actBtn.UseVisualStyleBackColor = true;
			this.actBtn.Click += new EventHandler(this.actBtn_Click);
			resources.ApplyResources(this.actCodeTB, "actCodeTB");
			this.actCodeTB.Name = "actCodeTB";
			resources.ApplyResources(this.infoLB, "infoLB");
			this.infoLB.Name = "infoLB";
			resources.ApplyResources(this.laveTimeTB, "laveTimeTB");
			this.laveTimeTB.Name = "laveTimeTB";
			this.laveTimeTB.ReadOnly = true;
			resources.ApplyResources(this.laveTimeLB, "laveTimeLB");
			this.laveTimeLB.Name = "laveTimeLB";
			resources.ApplyResources(this.actStatusTB, "actStatusTB");
			this.actStatusTB.Name = "actStatusTB";
			this.actStatusTB.ReadOnly = true;
			resources.ApplyResources(this.actStatusLB, "actStatusLB");
			this.actStatusLB.Name = "actStatusLB";
			resources.ApplyResources(this.deviceSafeTB, "deviceSafeTB");
			this.deviceSafeTB.Controls.Add(this.deviceSafePanel);
			this.deviceSafeTB.Name = "deviceSafeTB";
			this.deviceSafeTB.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.deviceSafePanel, "deviceSafePanel");
			this.deviceSafePanel.Controls.Add(this.deviceReboootGB);
			this.deviceSafePanel.Controls.Add(this.deviceResetGB);
			this.deviceSafePanel.Name = "deviceSafePanel";
			resources.ApplyResources(this.deviceReboootGB, "deviceReboootGB");
			this.deviceReboootGB.Controls.Add(this.deviceRestartLB);
			this.deviceReboootGB.Controls.Add(this.rebootPLCBtn);
			this.deviceReboootGB.Name = "deviceReboootGB";
			this.deviceReboootGB.TabStop = false;
			resources.ApplyResources(this.deviceRestartLB, "deviceRestartLB");
			this.deviceRestartLB.Name = "deviceRestartLB";
			resources.ApplyResources(this.rebootPLCBtn, "rebootPLCBtn");
			this.rebootPLCBtn.Name = "rebootPLCBtn";
			this.rebootPLCBtn.UseVisualStyleBackColor = true;
			this.rebootPLCBtn.Click += new EventHandler(this.rebootPLCBtn_Click);
			resources.ApplyResources(this.deviceResetGB, "deviceResetGB");
			this.deviceResetGB.Controls.Add(this.deviceResetLB);
			this.deviceResetGB.Controls.Add(this.resetBtn);
			this.deviceResetGB.Name = "deviceResetGB";
			this.deviceResetGB.TabStop = false;
			resources.ApplyResources(this.deviceResetLB, "deviceResetLB");
			this.deviceResetLB.Name = "deviceResetLB";
			resources.ApplyResources(this.resetBtn, "resetBtn");
			this.resetBtn.Name = "resetBtn";
			this.resetBtn.UseVisualStyleBackColor = true;
			this.resetBtn.Click += new EventHandler(this.resetBtn_Click);
			resources.ApplyResources(this.deviceLogSFD, "deviceLogSFD");
			resources.ApplyResources(this.upgradeFirmwareOFD, "upgradeFirmwareOFD");
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Controls.Add(this.tabControl);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "CM730ManageForm";
			base.ShowInTaskbar = false;
			base.FormClosing += new FormClosingEventHandler(this.CM730ManageForm_FormClosing);
			base.Load += new EventHandler(this.CM730ManageForm_Load);
			this.firmwareTB.ResumeLayout(false);
			this.upgradeFirmwarePanel.ResumeLayout(false);
			this.upgradeFirmwarePanel.PerformLayout();
			this.deviceCommonTB.ResumeLayout(false);
			this.deviceCommonPanel.ResumeLayout(false);
			this.deviceLogGB.ResumeLayout(false);
			this.switchHostGB.ResumeLayout(false);
			this.blinkGB.ResumeLayout(false);
			this.blinkGB.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.deviceActivationTB.ResumeLayout(false);
			this.deviceActivationPanel.ResumeLayout(false);
			this.deviceActivationPanel.PerformLayout();
			this.deviceSafeTB.ResumeLayout(false);
			this.deviceSafePanel.ResumeLayout(false);
			this.deviceReboootGB.ResumeLayout(false);
			this.deviceResetGB.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}

using System.ComponentModel;

namespace ValriNia.P600.GUI
{
    partial class CI610DeviceDetailAPageControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CI610DeviceDetailAPageControl()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI610DeviceDetailAPageControl));
            this.ntpBtn = new System.Windows.Forms.Button();
            this.updateDeviceNameBtn = new System.Windows.Forms.Button();
            this.runningTimeTB = new System.Windows.Forms.TextBox();
            this.systemTimeTB = new System.Windows.Forms.TextBox();
            this.serialNumberTB = new System.Windows.Forms.TextBox();
            this.softwareVersionTB = new System.Windows.Forms.TextBox();
            this.hardwareVersionTB = new System.Windows.Forms.TextBox();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.runningTimeLB = new System.Windows.Forms.Label();
            this.systemTimeLB = new System.Windows.Forms.Label();
            this.serialNumberLB = new System.Windows.Forms.Label();
            this.softwareVersionLB = new System.Windows.Forms.Label();
            this.hardwareVersionLB = new System.Windows.Forms.Label();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deviceTypeLBPanel = new System.Windows.Forms.Panel();
            this.deviceNameLBPanel = new System.Windows.Forms.Panel();
            this.hardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.softwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.softwareBuildTimeLBPanel = new System.Windows.Forms.Panel();
            this.serialNumberLBPanel = new System.Windows.Forms.Panel();
            this.runningTimeLBPanel = new System.Windows.Forms.Panel();
            this.deviceTypeTBPanel = new System.Windows.Forms.Panel();
            this.deviceNameTBPanel = new System.Windows.Forms.Panel();
            this.hardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.softwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.softwareBuildTimeTBPanel = new System.Windows.Forms.Panel();
            this.serialNumberTBPanel = new System.Windows.Forms.Panel();
            this.updateDeviceNameButtonPanel = new System.Windows.Forms.Panel();
            this.ntpButtonPanel = new System.Windows.Forms.Panel();
            this.runningTimeTBPanel = new System.Windows.Forms.Panel();
            this.systemTimeLBPanel = new System.Windows.Forms.Panel();
            this.systemTimeTBPanel = new System.Windows.Forms.Panel();
            this.softwareBuildTimeLB = new System.Windows.Forms.Label();
            this.softwareBuildTimeTB = new System.Windows.Forms.TextBox();
            this.devicePositionLBPanel = new System.Windows.Forms.Panel();
            this.devicePositonLB = new System.Windows.Forms.Label();
            this.devicePositionTBPanel = new System.Windows.Forms.Panel();
            this.devicePositionTB = new System.Windows.Forms.TextBox();
            this.centerTLP.SuspendLayout();
            this.deviceTypeLBPanel.SuspendLayout();
            this.deviceNameLBPanel.SuspendLayout();
            this.hardwareVersionLBPanel.SuspendLayout();
            this.softwareVersionLBPanel.SuspendLayout();
            this.softwareBuildTimeLBPanel.SuspendLayout();
            this.serialNumberLBPanel.SuspendLayout();
            this.runningTimeLBPanel.SuspendLayout();
            this.deviceTypeTBPanel.SuspendLayout();
            this.deviceNameTBPanel.SuspendLayout();
            this.hardwareVersionTBPanel.SuspendLayout();
            this.softwareVersionTBPanel.SuspendLayout();
            this.softwareBuildTimeTBPanel.SuspendLayout();
            this.serialNumberTBPanel.SuspendLayout();
            this.updateDeviceNameButtonPanel.SuspendLayout();
            this.ntpButtonPanel.SuspendLayout();
            this.runningTimeTBPanel.SuspendLayout();
            this.systemTimeLBPanel.SuspendLayout();
            this.systemTimeTBPanel.SuspendLayout();
            this.devicePositionLBPanel.SuspendLayout();
            this.devicePositionTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ntpBtn
            // 
            resources.ApplyResources(this.ntpBtn, "ntpBtn");
            this.ntpBtn.Name = "ntpBtn";
            this.ntpBtn.UseVisualStyleBackColor = true;
            this.ntpBtn.Click += new System.EventHandler(this.ntpBtn_Click);
            // 
            // updateDeviceNameBtn
            // 
            resources.ApplyResources(this.updateDeviceNameBtn, "updateDeviceNameBtn");
            this.updateDeviceNameBtn.Name = "updateDeviceNameBtn";
            this.updateDeviceNameBtn.UseVisualStyleBackColor = true;
            this.updateDeviceNameBtn.Click += new System.EventHandler(this.updateDeviceNameBtn_Click);
            // 
            // runningTimeTB
            // 
            resources.ApplyResources(this.runningTimeTB, "runningTimeTB");
            this.runningTimeTB.Name = "runningTimeTB";
            this.runningTimeTB.ReadOnly = true;
            // 
            // systemTimeTB
            // 
            resources.ApplyResources(this.systemTimeTB, "systemTimeTB");
            this.systemTimeTB.Name = "systemTimeTB";
            this.systemTimeTB.ReadOnly = true;
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(this.softwareVersionTB, "softwareVersionTB");
            this.softwareVersionTB.Name = "softwareVersionTB";
            this.softwareVersionTB.ReadOnly = true;
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(this.hardwareVersionTB, "hardwareVersionTB");
            this.hardwareVersionTB.Name = "hardwareVersionTB";
            this.hardwareVersionTB.ReadOnly = true;
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            this.deviceNameTB.TextChanged += new System.EventHandler(this.deviceNameTB_TextChanged);
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // runningTimeLB
            // 
            resources.ApplyResources(this.runningTimeLB, "runningTimeLB");
            this.runningTimeLB.Name = "runningTimeLB";
            // 
            // systemTimeLB
            // 
            resources.ApplyResources(this.systemTimeLB, "systemTimeLB");
            this.systemTimeLB.Name = "systemTimeLB";
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(this.hardwareVersionLB, "hardwareVersionLB");
            this.hardwareVersionLB.Name = "hardwareVersionLB";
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
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.deviceTypeLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.deviceNameLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.hardwareVersionLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.softwareVersionLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.softwareBuildTimeLBPanel, 0, 9);
            this.centerTLP.Controls.Add(this.serialNumberLBPanel, 0, 11);
            this.centerTLP.Controls.Add(this.runningTimeLBPanel, 0, 13);
            this.centerTLP.Controls.Add(this.deviceTypeTBPanel, 1, 1);
            this.centerTLP.Controls.Add(this.deviceNameTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.hardwareVersionTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.softwareVersionTBPanel, 1, 7);
            this.centerTLP.Controls.Add(this.softwareBuildTimeTBPanel, 1, 9);
            this.centerTLP.Controls.Add(this.serialNumberTBPanel, 1, 11);
            this.centerTLP.Controls.Add(this.updateDeviceNameButtonPanel, 2, 3);
            this.centerTLP.Controls.Add(this.ntpButtonPanel, 2, 15);
            this.centerTLP.Controls.Add(this.runningTimeTBPanel, 1, 13);
            this.centerTLP.Controls.Add(this.systemTimeLBPanel, 0, 15);
            this.centerTLP.Controls.Add(this.systemTimeTBPanel, 1, 15);
            this.centerTLP.Controls.Add(this.devicePositionLBPanel, 0, 17);
            this.centerTLP.Controls.Add(this.devicePositionTBPanel, 1, 17);
            this.centerTLP.Name = "centerTLP";
            // 
            // deviceTypeLBPanel
            // 
            this.deviceTypeLBPanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypeLBPanel, "deviceTypeLBPanel");
            this.deviceTypeLBPanel.Name = "deviceTypeLBPanel";
            // 
            // deviceNameLBPanel
            // 
            this.deviceNameLBPanel.Controls.Add(this.deviceNameLB);
            resources.ApplyResources(this.deviceNameLBPanel, "deviceNameLBPanel");
            this.deviceNameLBPanel.Name = "deviceNameLBPanel";
            // 
            // hardwareVersionLBPanel
            // 
            this.hardwareVersionLBPanel.Controls.Add(this.hardwareVersionLB);
            resources.ApplyResources(this.hardwareVersionLBPanel, "hardwareVersionLBPanel");
            this.hardwareVersionLBPanel.Name = "hardwareVersionLBPanel";
            // 
            // softwareVersionLBPanel
            // 
            this.softwareVersionLBPanel.Controls.Add(this.softwareVersionLB);
            resources.ApplyResources(this.softwareVersionLBPanel, "softwareVersionLBPanel");
            this.softwareVersionLBPanel.Name = "softwareVersionLBPanel";
            // 
            // softwareBuildTimeLBPanel
            // 
            this.softwareBuildTimeLBPanel.Controls.Add(this.softwareBuildTimeLB);
            resources.ApplyResources(this.softwareBuildTimeLBPanel, "softwareBuildTimeLBPanel");
            this.softwareBuildTimeLBPanel.Name = "softwareBuildTimeLBPanel";
            // 
            // serialNumberLBPanel
            // 
            this.serialNumberLBPanel.Controls.Add(this.serialNumberLB);
            resources.ApplyResources(this.serialNumberLBPanel, "serialNumberLBPanel");
            this.serialNumberLBPanel.Name = "serialNumberLBPanel";
            // 
            // runningTimeLBPanel
            // 
            this.runningTimeLBPanel.Controls.Add(this.runningTimeLB);
            resources.ApplyResources(this.runningTimeLBPanel, "runningTimeLBPanel");
            this.runningTimeLBPanel.Name = "runningTimeLBPanel";
            // 
            // deviceTypeTBPanel
            // 
            this.deviceTypeTBPanel.Controls.Add(this.deviceTypeTB);
            resources.ApplyResources(this.deviceTypeTBPanel, "deviceTypeTBPanel");
            this.deviceTypeTBPanel.Name = "deviceTypeTBPanel";
            // 
            // deviceNameTBPanel
            // 
            this.deviceNameTBPanel.Controls.Add(this.deviceNameTB);
            resources.ApplyResources(this.deviceNameTBPanel, "deviceNameTBPanel");
            this.deviceNameTBPanel.Name = "deviceNameTBPanel";
            // 
            // hardwareVersionTBPanel
            // 
            this.hardwareVersionTBPanel.Controls.Add(this.hardwareVersionTB);
            resources.ApplyResources(this.hardwareVersionTBPanel, "hardwareVersionTBPanel");
            this.hardwareVersionTBPanel.Name = "hardwareVersionTBPanel";
            // 
            // softwareVersionTBPanel
            // 
            this.softwareVersionTBPanel.Controls.Add(this.softwareVersionTB);
            resources.ApplyResources(this.softwareVersionTBPanel, "softwareVersionTBPanel");
            this.softwareVersionTBPanel.Name = "softwareVersionTBPanel";
            // 
            // softwareBuildTimeTBPanel
            // 
            this.softwareBuildTimeTBPanel.Controls.Add(this.softwareBuildTimeTB);
            resources.ApplyResources(this.softwareBuildTimeTBPanel, "softwareBuildTimeTBPanel");
            this.softwareBuildTimeTBPanel.Name = "softwareBuildTimeTBPanel";
            // 
            // serialNumberTBPanel
            // 
            this.serialNumberTBPanel.Controls.Add(this.serialNumberTB);
            resources.ApplyResources(this.serialNumberTBPanel, "serialNumberTBPanel");
            this.serialNumberTBPanel.Name = "serialNumberTBPanel";
            // 
            // updateDeviceNameButtonPanel
            // 
            this.updateDeviceNameButtonPanel.Controls.Add(this.updateDeviceNameBtn);
            resources.ApplyResources(this.updateDeviceNameButtonPanel, "updateDeviceNameButtonPanel");
            this.updateDeviceNameButtonPanel.Name = "updateDeviceNameButtonPanel";
            // 
            // ntpButtonPanel
            // 
            this.ntpButtonPanel.Controls.Add(this.ntpBtn);
            resources.ApplyResources(this.ntpButtonPanel, "ntpButtonPanel");
            this.ntpButtonPanel.Name = "ntpButtonPanel";
            // 
            // runningTimeTBPanel
            // 
            this.runningTimeTBPanel.Controls.Add(this.runningTimeTB);
            resources.ApplyResources(this.runningTimeTBPanel, "runningTimeTBPanel");
            this.runningTimeTBPanel.Name = "runningTimeTBPanel";
            // 
            // systemTimeLBPanel
            // 
            this.systemTimeLBPanel.Controls.Add(this.systemTimeLB);
            resources.ApplyResources(this.systemTimeLBPanel, "systemTimeLBPanel");
            this.systemTimeLBPanel.Name = "systemTimeLBPanel";
            // 
            // systemTimeTBPanel
            // 
            this.systemTimeTBPanel.Controls.Add(this.systemTimeTB);
            resources.ApplyResources(this.systemTimeTBPanel, "systemTimeTBPanel");
            this.systemTimeTBPanel.Name = "systemTimeTBPanel";
            // 
            // softwareBuildTimeLB
            // 
            resources.ApplyResources(this.softwareBuildTimeLB, "softwareBuildTimeLB");
            this.softwareBuildTimeLB.Name = "softwareBuildTimeLB";
            // 
            // softwareBuildTimeTB
            // 
            resources.ApplyResources(this.softwareBuildTimeTB, "softwareBuildTimeTB");
            this.softwareBuildTimeTB.Name = "softwareBuildTimeTB";
            this.softwareBuildTimeTB.ReadOnly = true;
            // 
            // devicePositionLBPanel
            // 
            this.devicePositionLBPanel.Controls.Add(this.devicePositonLB);
            resources.ApplyResources(this.devicePositionLBPanel, "devicePositionLBPanel");
            this.devicePositionLBPanel.Name = "devicePositionLBPanel";
            // 
            // devicePositonLB
            // 
            resources.ApplyResources(this.devicePositonLB, "devicePositonLB");
            this.devicePositonLB.Name = "devicePositonLB";
            // 
            // devicePositionTBPanel
            // 
            this.devicePositionTBPanel.Controls.Add(this.devicePositionTB);
            resources.ApplyResources(this.devicePositionTBPanel, "devicePositionTBPanel");
            this.devicePositionTBPanel.Name = "devicePositionTBPanel";
            // 
            // devicePositionTB
            // 
            resources.ApplyResources(this.devicePositionTB, "devicePositionTB");
            this.devicePositionTB.Name = "devicePositionTB";
            this.devicePositionTB.ReadOnly = true;
            // 
            // CI610DeviceDetailAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "CI610DeviceDetailAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.deviceTypeLBPanel.ResumeLayout(false);
            this.deviceTypeLBPanel.PerformLayout();
            this.deviceNameLBPanel.ResumeLayout(false);
            this.deviceNameLBPanel.PerformLayout();
            this.hardwareVersionLBPanel.ResumeLayout(false);
            this.hardwareVersionLBPanel.PerformLayout();
            this.softwareVersionLBPanel.ResumeLayout(false);
            this.softwareVersionLBPanel.PerformLayout();
            this.softwareBuildTimeLBPanel.ResumeLayout(false);
            this.softwareBuildTimeLBPanel.PerformLayout();
            this.serialNumberLBPanel.ResumeLayout(false);
            this.serialNumberLBPanel.PerformLayout();
            this.runningTimeLBPanel.ResumeLayout(false);
            this.runningTimeLBPanel.PerformLayout();
            this.deviceTypeTBPanel.ResumeLayout(false);
            this.deviceTypeTBPanel.PerformLayout();
            this.deviceNameTBPanel.ResumeLayout(false);
            this.deviceNameTBPanel.PerformLayout();
            this.hardwareVersionTBPanel.ResumeLayout(false);
            this.hardwareVersionTBPanel.PerformLayout();
            this.softwareVersionTBPanel.ResumeLayout(false);
            this.softwareVersionTBPanel.PerformLayout();
            this.softwareBuildTimeTBPanel.ResumeLayout(false);
            this.softwareBuildTimeTBPanel.PerformLayout();
            this.serialNumberTBPanel.ResumeLayout(false);
            this.serialNumberTBPanel.PerformLayout();
            this.updateDeviceNameButtonPanel.ResumeLayout(false);
            this.ntpButtonPanel.ResumeLayout(false);
            this.runningTimeTBPanel.ResumeLayout(false);
            this.runningTimeTBPanel.PerformLayout();
            this.systemTimeLBPanel.ResumeLayout(false);
            this.systemTimeLBPanel.PerformLayout();
            this.systemTimeTBPanel.ResumeLayout(false);
            this.systemTimeTBPanel.PerformLayout();
            this.devicePositionLBPanel.ResumeLayout(false);
            this.devicePositionLBPanel.PerformLayout();
            this.devicePositionTBPanel.ResumeLayout(false);
            this.devicePositionTBPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button updateDeviceNameBtn;
        private System.Windows.Forms.TextBox runningTimeTB;
        private System.Windows.Forms.TextBox systemTimeTB;
        private System.Windows.Forms.TextBox serialNumberTB;
        private System.Windows.Forms.TextBox softwareVersionTB;
        private System.Windows.Forms.TextBox hardwareVersionTB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.Label runningTimeLB;
        private System.Windows.Forms.Label systemTimeLB;
        private System.Windows.Forms.Label serialNumberLB;
        private System.Windows.Forms.Label softwareVersionLB;
        private System.Windows.Forms.Label hardwareVersionLB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel deviceTypeLBPanel;
        private System.Windows.Forms.Panel deviceNameLBPanel;
        private System.Windows.Forms.Panel hardwareVersionLBPanel;
        private System.Windows.Forms.Panel softwareVersionLBPanel;
        private System.Windows.Forms.Panel softwareBuildTimeLBPanel;
        private System.Windows.Forms.Panel serialNumberLBPanel;
        private System.Windows.Forms.Panel runningTimeLBPanel;
        private System.Windows.Forms.Panel deviceTypeTBPanel;
        private System.Windows.Forms.Panel deviceNameTBPanel;
        private System.Windows.Forms.Panel hardwareVersionTBPanel;
        private System.Windows.Forms.Panel softwareVersionTBPanel;
        private System.Windows.Forms.Panel softwareBuildTimeTBPanel;
        private System.Windows.Forms.Panel serialNumberTBPanel;
        private System.Windows.Forms.Panel updateDeviceNameButtonPanel;
        private System.Windows.Forms.Panel ntpButtonPanel;
        private System.Windows.Forms.Panel runningTimeTBPanel;
        private System.Windows.Forms.Panel systemTimeLBPanel;
        private System.Windows.Forms.Panel systemTimeTBPanel;
        private System.Windows.Forms.Button ntpBtn;
        private System.Windows.Forms.Label softwareBuildTimeLB;
        private System.Windows.Forms.TextBox softwareBuildTimeTB;
        private System.Windows.Forms.Panel devicePositionLBPanel;
        private System.Windows.Forms.Panel devicePositionTBPanel;
        private System.Windows.Forms.Label devicePositonLB;
        private System.Windows.Forms.TextBox devicePositionTB;
    }
}

namespace ValriNia.P700
{
    partial class CM720InformationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM720InformationForm));
            this.runTimeTB = new System.Windows.Forms.TextBox();
            this.runTimeLB = new System.Windows.Forms.Label();
            this.currentTimeTB = new System.Windows.Forms.TextBox();
            this.currentTimeLB = new System.Windows.Forms.Label();
            this.softwareBuildTimeTB = new System.Windows.Forms.TextBox();
            this.softwareBuildTimeLB = new System.Windows.Forms.Label();
            this.softwareVersionTB = new System.Windows.Forms.TextBox();
            this.softwareVersionLB = new System.Windows.Forms.Label();
            this.serialNumberTB = new System.Windows.Forms.TextBox();
            this.serialNumberLB = new System.Windows.Forms.Label();
            this.hardwareVersionTB = new System.Windows.Forms.TextBox();
            this.hardwareVersionLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.configButton = new System.Windows.Forms.Button();
            this.manageBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.contentPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // runTimeTB
            // 
            resources.ApplyResources(this.runTimeTB, "runTimeTB");
            this.runTimeTB.Name = "runTimeTB";
            this.runTimeTB.ReadOnly = true;
            // 
            // runTimeLB
            // 
            resources.ApplyResources(this.runTimeLB, "runTimeLB");
            this.runTimeLB.Name = "runTimeLB";
            // 
            // currentTimeTB
            // 
            resources.ApplyResources(this.currentTimeTB, "currentTimeTB");
            this.currentTimeTB.Name = "currentTimeTB";
            this.currentTimeTB.ReadOnly = true;
            // 
            // currentTimeLB
            // 
            resources.ApplyResources(this.currentTimeLB, "currentTimeLB");
            this.currentTimeLB.Name = "currentTimeLB";
            // 
            // softwareBuildTimeTB
            // 
            resources.ApplyResources(this.softwareBuildTimeTB, "softwareBuildTimeTB");
            this.softwareBuildTimeTB.Name = "softwareBuildTimeTB";
            this.softwareBuildTimeTB.ReadOnly = true;
            // 
            // softwareBuildTimeLB
            // 
            resources.ApplyResources(this.softwareBuildTimeLB, "softwareBuildTimeLB");
            this.softwareBuildTimeLB.Name = "softwareBuildTimeLB";
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(this.softwareVersionTB, "softwareVersionTB");
            this.softwareVersionTB.Name = "softwareVersionTB";
            this.softwareVersionTB.ReadOnly = true;
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(this.hardwareVersionTB, "hardwareVersionTB");
            this.hardwareVersionTB.Name = "hardwareVersionTB";
            this.hardwareVersionTB.ReadOnly = true;
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(this.hardwareVersionLB, "hardwareVersionLB");
            this.hardwareVersionLB.Name = "hardwareVersionLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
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
            this.deviceNameTB.ReadOnly = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // configButton
            // 
            resources.ApplyResources(this.configButton, "configButton");
            this.configButton.Name = "configButton";
            this.configButton.UseVisualStyleBackColor = true;
            this.configButton.Click += new System.EventHandler(this.configButton_Click);
            // 
            // manageBtn
            // 
            resources.ApplyResources(this.manageBtn, "manageBtn");
            this.manageBtn.Name = "manageBtn";
            this.manageBtn.UseVisualStyleBackColor = true;
            this.manageBtn.Click += new System.EventHandler(this.manageBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.contentPanel.Controls.Add(this.hardwareVersionTB);
            this.contentPanel.Controls.Add(this.deviceNameLB);
            this.contentPanel.Controls.Add(this.deviceNameTB);
            this.contentPanel.Controls.Add(this.deviceTypeLB);
            this.contentPanel.Controls.Add(this.runTimeTB);
            this.contentPanel.Controls.Add(this.deviceTypeTB);
            this.contentPanel.Controls.Add(this.runTimeLB);
            this.contentPanel.Controls.Add(this.hardwareVersionLB);
            this.contentPanel.Controls.Add(this.currentTimeTB);
            this.contentPanel.Controls.Add(this.serialNumberLB);
            this.contentPanel.Controls.Add(this.currentTimeLB);
            this.contentPanel.Controls.Add(this.serialNumberTB);
            this.contentPanel.Controls.Add(this.softwareBuildTimeTB);
            this.contentPanel.Controls.Add(this.softwareVersionLB);
            this.contentPanel.Controls.Add(this.softwareBuildTimeLB);
            this.contentPanel.Controls.Add(this.softwareVersionTB);
            this.contentPanel.Name = "contentPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.manageBtn);
            this.buttonPanel.Controls.Add(this.configButton);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // CM720InformationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM720InformationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CM720InformationForm_FormClosing);
            this.Load += new System.EventHandler(this.CM720InformationForm_Load);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox runTimeTB;
        private System.Windows.Forms.Label runTimeLB;
        private System.Windows.Forms.TextBox currentTimeTB;
        private System.Windows.Forms.Label currentTimeLB;
        private System.Windows.Forms.TextBox softwareBuildTimeTB;
        private System.Windows.Forms.Label softwareBuildTimeLB;
        private System.Windows.Forms.TextBox softwareVersionTB;
        private System.Windows.Forms.Label softwareVersionLB;
        private System.Windows.Forms.TextBox serialNumberTB;
        private System.Windows.Forms.Label serialNumberLB;
        private System.Windows.Forms.TextBox hardwareVersionTB;
        private System.Windows.Forms.Label hardwareVersionLB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.Button configButton;
        private System.Windows.Forms.Button manageBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Panel buttonPanel;
    }
}

using System;
using System.ComponentModel;
using NLog;

namespace ValriNia.P500.GUI
{
    partial class FirmwareManagePanel
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareManagePanel));
            this.nowSoftwareVersionLB = new System.Windows.Forms.Label();
            this.nowSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateSoftwareVersionLB = new System.Windows.Forms.Label();
            this.updateSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateFileLB = new System.Windows.Forms.Label();
            this.updateFileTB = new System.Windows.Forms.TextBox();
            this.openFileBtn = new System.Windows.Forms.Button();
            this.updateBtn = new System.Windows.Forms.Button();
            this.nowHardwareVersionLB = new System.Windows.Forms.Label();
            this.nowHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateHardwareVersionLB = new System.Windows.Forms.Label();
            this.updateHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // nowSoftwareVersionLB
            // 
            resources.ApplyResources(this.nowSoftwareVersionLB, "nowSoftwareVersionLB");
            this.nowSoftwareVersionLB.Name = "nowSoftwareVersionLB";
            // 
            // nowSoftwareVersionTB
            // 
            resources.ApplyResources(this.nowSoftwareVersionTB, "nowSoftwareVersionTB");
            this.nowSoftwareVersionTB.Name = "nowSoftwareVersionTB";
            this.nowSoftwareVersionTB.ReadOnly = true;
            // 
            // updateSoftwareVersionLB
            // 
            resources.ApplyResources(this.updateSoftwareVersionLB, "updateSoftwareVersionLB");
            this.updateSoftwareVersionLB.Name = "updateSoftwareVersionLB";
            // 
            // updateSoftwareVersionTB
            // 
            resources.ApplyResources(this.updateSoftwareVersionTB, "updateSoftwareVersionTB");
            this.updateSoftwareVersionTB.Name = "updateSoftwareVersionTB";
            this.updateSoftwareVersionTB.ReadOnly = true;
            // 
            // updateFileLB
            // 
            resources.ApplyResources(this.updateFileLB, "updateFileLB");
            this.updateFileLB.Name = "updateFileLB";
            // 
            // updateFileTB
            // 
            resources.ApplyResources(this.updateFileTB, "updateFileTB");
            this.updateFileTB.Name = "updateFileTB";
            // 
            // openFileBtn
            // 
            resources.ApplyResources(this.openFileBtn, "openFileBtn");
            this.openFileBtn.Name = "openFileBtn";
            this.openFileBtn.UseVisualStyleBackColor = true;
            this.openFileBtn.Click += new System.EventHandler(this.openFileBtn_Click);
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
            // 
            // nowHardwareVersionLB
            // 
            resources.ApplyResources(this.nowHardwareVersionLB, "nowHardwareVersionLB");
            this.nowHardwareVersionLB.Name = "nowHardwareVersionLB";
            // 
            // nowHardwareVersionTB
            // 
            resources.ApplyResources(this.nowHardwareVersionTB, "nowHardwareVersionTB");
            this.nowHardwareVersionTB.Name = "nowHardwareVersionTB";
            this.nowHardwareVersionTB.ReadOnly = true;
            // 
            // updateHardwareVersionLB
            // 
            resources.ApplyResources(this.updateHardwareVersionLB, "updateHardwareVersionLB");
            this.updateHardwareVersionLB.Name = "updateHardwareVersionLB";
            // 
            // updateHardwareVersionTB
            // 
            resources.ApplyResources(this.updateHardwareVersionTB, "updateHardwareVersionTB");
            this.updateHardwareVersionTB.Name = "updateHardwareVersionTB";
            this.updateHardwareVersionTB.ReadOnly = true;
            // 
            // FirmwareManagePanel
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.updateHardwareVersionTB);
            this.Controls.Add(this.updateHardwareVersionLB);
            this.Controls.Add(this.nowHardwareVersionTB);
            this.Controls.Add(this.nowHardwareVersionLB);
            this.Controls.Add(this.updateBtn);
            this.Controls.Add(this.openFileBtn);
            this.Controls.Add(this.updateFileTB);
            this.Controls.Add(this.updateFileLB);
            this.Controls.Add(this.updateSoftwareVersionTB);
            this.Controls.Add(this.updateSoftwareVersionLB);
            this.Controls.Add(this.nowSoftwareVersionTB);
            this.Controls.Add(this.nowSoftwareVersionLB);
            this.Name = "FirmwareManagePanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label nowSoftwareVersionLB;
        private System.Windows.Forms.TextBox nowSoftwareVersionTB;
        private System.Windows.Forms.Label updateSoftwareVersionLB;
        private System.Windows.Forms.TextBox updateSoftwareVersionTB;
        private System.Windows.Forms.Label updateFileLB;
        private System.Windows.Forms.TextBox updateFileTB;
        private System.Windows.Forms.Button openFileBtn;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Label nowHardwareVersionLB;
        private System.Windows.Forms.TextBox nowHardwareVersionTB;
        private System.Windows.Forms.Label updateHardwareVersionLB;
        private System.Windows.Forms.TextBox updateHardwareVersionTB;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}

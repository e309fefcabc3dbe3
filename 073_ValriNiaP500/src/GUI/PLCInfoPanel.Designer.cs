using Mimevan.Tools.App.Local;
namespace ValriNia.P500.GUI
{
    partial class PLCInfoPanel
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PLCInfoPanel));
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.hardwareVersionLB = new System.Windows.Forms.Label();
            this.hardwareVersionTB = new System.Windows.Forms.TextBox();
            this.serialNumberLB = new System.Windows.Forms.Label();
            this.serialNumberTB = new System.Windows.Forms.TextBox();
            this.softwareVersionLB = new System.Windows.Forms.Label();
            this.softwareVersionTB = new System.Windows.Forms.TextBox();
            this.softwareBuildTimeLB = new System.Windows.Forms.Label();
            this.softwareBuildTimeTB = new System.Windows.Forms.TextBox();
            this.currentTimeLB = new System.Windows.Forms.Label();
            this.currentTimeTB = new System.Windows.Forms.TextBox();
            this.runTimeLB = new System.Windows.Forms.Label();
            this.runTimeTB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            this.deviceNameTB.ReadOnly = true;
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(this.hardwareVersionLB, "hardwareVersionLB");
            this.hardwareVersionLB.Name = "hardwareVersionLB";
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(this.hardwareVersionTB, "hardwareVersionTB");
            this.hardwareVersionTB.Name = "hardwareVersionTB";
            this.hardwareVersionTB.ReadOnly = true;
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(this.softwareVersionTB, "softwareVersionTB");
            this.softwareVersionTB.Name = "softwareVersionTB";
            this.softwareVersionTB.ReadOnly = true;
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
            // currentTimeLB
            // 
            resources.ApplyResources(this.currentTimeLB, "currentTimeLB");
            this.currentTimeLB.Name = "currentTimeLB";
            // 
            // currentTimeTB
            // 
            resources.ApplyResources(this.currentTimeTB, "currentTimeTB");
            this.currentTimeTB.Name = "currentTimeTB";
            this.currentTimeTB.ReadOnly = true;
            // 
            // runTimeLB
            // 
            resources.ApplyResources(this.runTimeLB, "runTimeLB");
            this.runTimeLB.Name = "runTimeLB";
            // 
            // runTimeTB
            // 
            resources.ApplyResources(this.runTimeTB, "runTimeTB");
            this.runTimeTB.Name = "runTimeTB";
            this.runTimeTB.ReadOnly = true;
            // 
            // PLCInfoPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.runTimeTB);
            this.Controls.Add(this.runTimeLB);
            this.Controls.Add(this.currentTimeTB);
            this.Controls.Add(this.currentTimeLB);
            this.Controls.Add(this.softwareBuildTimeTB);
            this.Controls.Add(this.softwareBuildTimeLB);
            this.Controls.Add(this.softwareVersionTB);
            this.Controls.Add(this.softwareVersionLB);
            this.Controls.Add(this.serialNumberTB);
            this.Controls.Add(this.serialNumberLB);
            this.Controls.Add(this.hardwareVersionTB);
            this.Controls.Add(this.hardwareVersionLB);
            this.Controls.Add(this.deviceTypeTB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.deviceNameLB);
            this.Name = "PLCInfoPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.Label hardwareVersionLB;
        private System.Windows.Forms.TextBox hardwareVersionTB;
        private System.Windows.Forms.Label serialNumberLB;
        private System.Windows.Forms.TextBox serialNumberTB;
        private System.Windows.Forms.Label softwareVersionLB;
        private System.Windows.Forms.TextBox softwareVersionTB;
        private System.Windows.Forms.Label softwareBuildTimeLB;
        private System.Windows.Forms.TextBox softwareBuildTimeTB;
        private System.Windows.Forms.Label currentTimeLB;
        private System.Windows.Forms.TextBox currentTimeTB;
        private System.Windows.Forms.Label runTimeLB;
        private System.Windows.Forms.TextBox runTimeTB;
    }
}

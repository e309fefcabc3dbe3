namespace PelmeDor.P600.GUI
{
    partial class P600MBSUpdatePageControl
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(P600MBSUpdatePageControl));
            this.postionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.portLB = new System.Windows.Forms.Label();
            this.portTB = new System.Windows.Forms.IntegerBox();
            this.protocolLB = new System.Windows.Forms.Label();
            this.protocolCBB = new System.Windows.Forms.ComboBox();
            this.delayTimeLB = new System.Windows.Forms.Label();
            this.delayTimeTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.comPortLB = new System.Windows.Forms.Label();
            this.comPortCBB = new System.Windows.Forms.ComboBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.delayTimeUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // postionLB
            // 
            resources.ApplyResources(this.postionLB, "postionLB");
            this.postionLB.Name = "postionLB";
            // 
            // positionCBB
            // 
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            // 
            // portLB
            // 
            resources.ApplyResources(this.portLB, "portLB");
            this.portLB.Name = "portLB";
            // 
            // portTB
            // 
            resources.ApplyResources(this.portTB, "portTB");
            this.portTB.Name = "portTB";
            // 
            // protocolLB
            // 
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            // 
            // protocolCBB
            // 
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            this.protocolCBB.Name = "protocolCBB";
            this.protocolCBB.SelectedIndexChanged += new System.EventHandler(this.protocolCBB_SelectedIndexChanged);
            // 
            // delayTimeLB
            // 
            resources.ApplyResources(this.delayTimeLB, "delayTimeLB");
            this.delayTimeLB.Name = "delayTimeLB";
            // 
            // delayTimeTB
            // 
            resources.ApplyResources(this.delayTimeTB, "delayTimeTB");
            this.delayTimeTB.Name = "delayTimeTB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            // 
            // comPortLB
            // 
            resources.ApplyResources(this.comPortLB, "comPortLB");
            this.comPortLB.Name = "comPortLB";
            // 
            // comPortCBB
            // 
            resources.ApplyResources(this.comPortCBB, "comPortCBB");
            this.comPortCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPortCBB.FormattingEnabled = true;
            this.comPortCBB.Name = "comPortCBB";
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // delayTimeUnitLB
            // 
            resources.ApplyResources(this.delayTimeUnitLB, "delayTimeUnitLB");
            this.delayTimeUnitLB.Name = "delayTimeUnitLB";
            // 
            // P600MBSUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.delayTimeUnitLB);
            this.Controls.Add(this.comPortCBB);
            this.Controls.Add(this.comPortLB);
            this.Controls.Add(this.postionLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.portLB);
            this.Controls.Add(this.portTB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.protocolCBB);
            this.Controls.Add(this.delayTimeLB);
            this.Controls.Add(this.delayTimeTB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.timeoutTB);
            this.Name = "P600MBSUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label postionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label portLB;
        private System.Windows.Forms.IntegerBox portTB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.ComboBox protocolCBB;
        private System.Windows.Forms.Label delayTimeLB;
        private System.Windows.Forms.IntegerBox delayTimeTB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label comPortLB;
        private System.Windows.Forms.ComboBox comPortCBB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.Label delayTimeUnitLB;
    }
}

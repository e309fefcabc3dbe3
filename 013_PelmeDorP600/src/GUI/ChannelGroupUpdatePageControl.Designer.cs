namespace PelmeDor.P600.GUI
{
    partial class ChannelGroupUpdatePageControl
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

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelGroupUpdatePageControl));
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.channelCountTB = new System.Windows.Forms.TextBox();
            this.channelCountLB = new System.Windows.Forms.Label();
            this.moduleNameTB = new System.Windows.Forms.TextBox();
            this.moduleNameLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // positionCBB
            // 
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // channelCountTB
            // 
            resources.ApplyResources(this.channelCountTB, "channelCountTB");
            this.channelCountTB.Name = "channelCountTB";
            this.channelCountTB.ReadOnly = true;
            // 
            // channelCountLB
            // 
            resources.ApplyResources(this.channelCountLB, "channelCountLB");
            this.channelCountLB.Name = "channelCountLB";
            // 
            // moduleNameTB
            // 
            resources.ApplyResources(this.moduleNameTB, "moduleNameTB");
            this.moduleNameTB.Name = "moduleNameTB";
            this.moduleNameTB.ReadOnly = true;
            // 
            // moduleNameLB
            // 
            resources.ApplyResources(this.moduleNameLB, "moduleNameLB");
            this.moduleNameLB.Name = "moduleNameLB";
            // 
            // ChannelGroupUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.channelCountTB);
            this.Controls.Add(this.channelCountLB);
            this.Controls.Add(this.moduleNameTB);
            this.Controls.Add(this.moduleNameLB);
            this.Name = "ChannelGroupUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.TextBox channelCountTB;
        private System.Windows.Forms.Label channelCountLB;
        private System.Windows.Forms.TextBox moduleNameTB;
        private System.Windows.Forms.Label moduleNameLB;
    }
}

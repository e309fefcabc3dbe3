namespace PelmeDor.P600.GUI
{
    partial class ChannelGroup2UpdatePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelGroup2UpdatePageControl));
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.channelCountTB = new System.Windows.Forms.TextBox();
            this.channelCountLB = new System.Windows.Forms.Label();
            this.moduleNameTB = new System.Windows.Forms.TextBox();
            this.moduleNameLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.nameLBPanel = new System.Windows.Forms.Panel();
            this.nameTBPanel = new System.Windows.Forms.Panel();
            this.countLBPanel = new System.Windows.Forms.Panel();
            this.countTBPanel = new System.Windows.Forms.Panel();
            this.positionLBPanel = new System.Windows.Forms.Panel();
            this.positionTBPanel = new System.Windows.Forms.Panel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.nameLBPanel.SuspendLayout();
            this.nameTBPanel.SuspendLayout();
            this.countLBPanel.SuspendLayout();
            this.countTBPanel.SuspendLayout();
            this.positionLBPanel.SuspendLayout();
            this.positionTBPanel.SuspendLayout();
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
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topPanel, 0, 0);
            this.centerTLP.Controls.Add(this.contentPanel, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.topTLP);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.nameLBPanel, 0, 0);
            this.topTLP.Controls.Add(this.nameTBPanel, 1, 0);
            this.topTLP.Controls.Add(this.countLBPanel, 2, 0);
            this.topTLP.Controls.Add(this.countTBPanel, 3, 0);
            this.topTLP.Controls.Add(this.positionLBPanel, 4, 0);
            this.topTLP.Controls.Add(this.positionTBPanel, 5, 0);
            this.topTLP.Name = "topTLP";
            // 
            // nameLBPanel
            // 
            this.nameLBPanel.Controls.Add(this.moduleNameLB);
            resources.ApplyResources(this.nameLBPanel, "nameLBPanel");
            this.nameLBPanel.Name = "nameLBPanel";
            // 
            // nameTBPanel
            // 
            this.nameTBPanel.Controls.Add(this.moduleNameTB);
            resources.ApplyResources(this.nameTBPanel, "nameTBPanel");
            this.nameTBPanel.Name = "nameTBPanel";
            // 
            // countLBPanel
            // 
            this.countLBPanel.Controls.Add(this.channelCountLB);
            resources.ApplyResources(this.countLBPanel, "countLBPanel");
            this.countLBPanel.Name = "countLBPanel";
            // 
            // countTBPanel
            // 
            this.countTBPanel.Controls.Add(this.channelCountTB);
            resources.ApplyResources(this.countTBPanel, "countTBPanel");
            this.countTBPanel.Name = "countTBPanel";
            // 
            // positionLBPanel
            // 
            this.positionLBPanel.Controls.Add(this.positionLB);
            resources.ApplyResources(this.positionLBPanel, "positionLBPanel");
            this.positionLBPanel.Name = "positionLBPanel";
            // 
            // positionTBPanel
            // 
            this.positionTBPanel.Controls.Add(this.positionCBB);
            resources.ApplyResources(this.positionTBPanel, "positionTBPanel");
            this.positionTBPanel.Name = "positionTBPanel";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ChannelGroup2UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ChannelGroup2UpdatePageControl";
            this.centerTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.nameLBPanel.ResumeLayout(false);
            this.nameLBPanel.PerformLayout();
            this.nameTBPanel.ResumeLayout(false);
            this.nameTBPanel.PerformLayout();
            this.countLBPanel.ResumeLayout(false);
            this.countLBPanel.PerformLayout();
            this.countTBPanel.ResumeLayout(false);
            this.countTBPanel.PerformLayout();
            this.positionLBPanel.ResumeLayout(false);
            this.positionLBPanel.PerformLayout();
            this.positionTBPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.TextBox channelCountTB;
        private System.Windows.Forms.Label channelCountLB;
        private System.Windows.Forms.TextBox moduleNameTB;
        private System.Windows.Forms.Label moduleNameLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Panel nameLBPanel;
        private System.Windows.Forms.Panel nameTBPanel;
        private System.Windows.Forms.Panel countLBPanel;
        private System.Windows.Forms.Panel countTBPanel;
        private System.Windows.Forms.Panel positionLBPanel;
        private System.Windows.Forms.Panel positionTBPanel;
    }
}

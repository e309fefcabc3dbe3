namespace PelmeDor.Common.GUI
{
    public partial class ProfiNetPortSubModuleBrowsePageControl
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
        }//end dispose

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetPortSubModuleBrowsePageControl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.autoLB = new System.Windows.Forms.Label();
            this.monitorLB = new System.Windows.Forms.Label();
            this.rateLB = new System.Windows.Forms.Label();
            this.positionLB = new System.Windows.Forms.Label();
            this.autoTB = new System.Windows.Forms.TextBox();
            this.monitorTB = new System.Windows.Forms.TextBox();
            this.rateTB = new System.Windows.Forms.TextBox();
            this.positionTB = new System.Windows.Forms.TextBox();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.nameLB = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.descRTB);
            this.contentPanel.Controls.Add(this.infoLB);
            this.contentPanel.Controls.Add(this.autoLB);
            this.contentPanel.Controls.Add(this.monitorLB);
            this.contentPanel.Controls.Add(this.rateLB);
            this.contentPanel.Controls.Add(this.positionLB);
            this.contentPanel.Controls.Add(this.autoTB);
            this.contentPanel.Controls.Add(this.monitorTB);
            this.contentPanel.Controls.Add(this.rateTB);
            this.contentPanel.Controls.Add(this.positionTB);
            this.contentPanel.Controls.Add(this.nameTB);
            this.contentPanel.Controls.Add(this.nameLB);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            this.descRTB.ReadOnly = true;
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // autoLB
            // 
            resources.ApplyResources(this.autoLB, "autoLB");
            this.autoLB.Name = "autoLB";
            // 
            // monitorLB
            // 
            resources.ApplyResources(this.monitorLB, "monitorLB");
            this.monitorLB.Name = "monitorLB";
            // 
            // rateLB
            // 
            resources.ApplyResources(this.rateLB, "rateLB");
            this.rateLB.Name = "rateLB";
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // autoTB
            // 
            resources.ApplyResources(this.autoTB, "autoTB");
            this.autoTB.Name = "autoTB";
            this.autoTB.ReadOnly = true;
            // 
            // monitorTB
            // 
            resources.ApplyResources(this.monitorTB, "monitorTB");
            this.monitorTB.Name = "monitorTB";
            this.monitorTB.ReadOnly = true;
            // 
            // rateTB
            // 
            resources.ApplyResources(this.rateTB, "rateTB");
            this.rateTB.Name = "rateTB";
            this.rateTB.ReadOnly = true;
            // 
            // positionTB
            // 
            resources.ApplyResources(this.positionTB, "positionTB");
            this.positionTB.Name = "positionTB";
            this.positionTB.ReadOnly = true;
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // ProfiNetPortSubModuleBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ProfiNetPortSubModuleBrowsePageControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }//end InitializeComponent

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.TextBox positionTB;
        private System.Windows.Forms.Label rateLB;
        private System.Windows.Forms.TextBox rateTB;
        private System.Windows.Forms.Label monitorLB;
        private System.Windows.Forms.TextBox monitorTB;
        private System.Windows.Forms.Label autoLB;
        private System.Windows.Forms.TextBox autoTB;
        private System.Windows.Forms.RichTextBox descRTB;
        private System.Windows.Forms.Label infoLB;

    }//end ProfiNetPortSubModuleBrowsePageControl
}//end namespace

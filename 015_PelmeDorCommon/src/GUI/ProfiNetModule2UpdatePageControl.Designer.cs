namespace PelmeDor.Common.GUI
{
    partial class ProfiNetModule2UpdatePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetModule2UpdatePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.infoRTB = new System.Windows.Forms.RichTextBox();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.nameLBPanel = new System.Windows.Forms.Panel();
            this.nameTBPanel = new System.Windows.Forms.Panel();
            this.positionLBPanel = new System.Windows.Forms.Panel();
            this.positionTBPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.hardwareReleaseLBPanel = new System.Windows.Forms.Panel();
            this.hardwareReleaseLB = new System.Windows.Forms.Label();
            this.hardwareReleaseTBPanel = new System.Windows.Forms.Panel();
            this.hardwareReleaseTB = new System.Windows.Forms.TextBox();
            this.softwareReleaseLBPanel = new System.Windows.Forms.Panel();
            this.softwareReleaseLB = new System.Windows.Forms.Label();
            this.softwareReleaseTBPanel = new System.Windows.Forms.Panel();
            this.softwareReleaseTB = new System.Windows.Forms.TextBox();
            this.serialNumberLBPanel = new System.Windows.Forms.Panel();
            this.serialNumberLB = new System.Windows.Forms.Label();
            this.serialNumberTBPanel = new System.Windows.Forms.Panel();
            this.serialNumberTB = new System.Windows.Forms.TextBox();
            this.infoLBPanel = new System.Windows.Forms.Panel();
            this.infoTBPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.nameLBPanel.SuspendLayout();
            this.nameTBPanel.SuspendLayout();
            this.positionLBPanel.SuspendLayout();
            this.positionTBPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.hardwareReleaseLBPanel.SuspendLayout();
            this.hardwareReleaseTBPanel.SuspendLayout();
            this.softwareReleaseLBPanel.SuspendLayout();
            this.softwareReleaseTBPanel.SuspendLayout();
            this.serialNumberLBPanel.SuspendLayout();
            this.serialNumberTBPanel.SuspendLayout();
            this.infoLBPanel.SuspendLayout();
            this.infoTBPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // nameLB
            //
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            //
            // nameTB
            //
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            //
            // positionLB
            //
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            //
            // positionCBB
            //
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            //
            // infoLB
            //
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            //
            // infoRTB
            //
            resources.ApplyResources(this.infoRTB, "infoRTB");
            this.infoRTB.Name = "infoRTB";
            this.infoRTB.ReadOnly = true;
            //
            // centerTLP
            //
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topPanel, 0, 0);
            this.centerTLP.Controls.Add(this.buttonPanel, 0, 1);
            this.centerTLP.Name = "centerTLP";
            //
            // topPanel
            //
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.topTLP);
            this.topPanel.Name = "topPanel";
            //
            // topTLP
            //
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.nameLBPanel, 0, 0);
            this.topTLP.Controls.Add(this.nameTBPanel, 1, 0);
            this.topTLP.Controls.Add(this.positionLBPanel, 2, 0);
            this.topTLP.Controls.Add(this.positionTBPanel, 3, 0);
            this.topTLP.Name = "topTLP";
            //
            // nameLBPanel
            //
            resources.ApplyResources(this.nameLBPanel, "nameLBPanel");
            this.nameLBPanel.Controls.Add(this.nameLB);
            this.nameLBPanel.Name = "nameLBPanel";
            //
            // nameTBPanel
            //
            resources.ApplyResources(this.nameTBPanel, "nameTBPanel");
            this.nameTBPanel.Controls.Add(this.nameTB);
            this.nameTBPanel.Name = "nameTBPanel";
            //
            // positionLBPanel
            //
            resources.ApplyResources(this.positionLBPanel, "positionLBPanel");
            this.positionLBPanel.Controls.Add(this.positionLB);
            this.positionLBPanel.Name = "positionLBPanel";
            //
            // positionTBPanel
            //
            resources.ApplyResources(this.positionTBPanel, "positionTBPanel");
            this.positionTBPanel.Controls.Add(this.positionCBB);
            this.positionTBPanel.Name = "positionTBPanel";
            //
            // buttonPanel
            //
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            //
            // buttonTLP
            //
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.hardwareReleaseLBPanel, 0, 0);
            this.buttonTLP.Controls.Add(this.hardwareReleaseTBPanel, 1, 0);
            this.buttonTLP.Controls.Add(this.softwareReleaseLBPanel, 0, 1);
            this.buttonTLP.Controls.Add(this.softwareReleaseTBPanel, 1, 1);
            this.buttonTLP.Controls.Add(this.serialNumberLBPanel, 0, 2);
            this.buttonTLP.Controls.Add(this.serialNumberTBPanel, 1, 2);
            this.buttonTLP.Controls.Add(this.infoLBPanel, 0, 3);
            this.buttonTLP.Controls.Add(this.infoTBPanel, 1, 3);
            this.buttonTLP.Name = "buttonTLP";
            //
            // hardwareReleaseLBPanel
            //
            resources.ApplyResources(this.hardwareReleaseLBPanel, "hardwareReleaseLBPanel");
            this.hardwareReleaseLBPanel.Controls.Add(this.hardwareReleaseLB);
            this.hardwareReleaseLBPanel.Name = "hardwareReleaseLBPanel";
            //
            // hardwareReleaseLB
            //
            resources.ApplyResources(this.hardwareReleaseLB, "hardwareReleaseLB");
            this.hardwareReleaseLB.Name = "hardwareReleaseLB";
            //
            // hardwareReleaseTBPanel
            //
            resources.ApplyResources(this.hardwareReleaseTBPanel, "hardwareReleaseTBPanel");
            this.hardwareReleaseTBPanel.Controls.Add(this.hardwareReleaseTB);
            this.hardwareReleaseTBPanel.Name = "hardwareReleaseTBPanel";
            //
            // hardwareReleaseTB
            //
            resources.ApplyResources(this.hardwareReleaseTB, "hardwareReleaseTB");
            this.hardwareReleaseTB.Name = "hardwareReleaseTB";
            this.hardwareReleaseTB.ReadOnly = true;
            //
            // softwareReleaseLBPanel
            //
            resources.ApplyResources(this.softwareReleaseLBPanel, "softwareReleaseLBPanel");
            this.softwareReleaseLBPanel.Controls.Add(this.softwareReleaseLB);
            this.softwareReleaseLBPanel.Name = "softwareReleaseLBPanel";
            //
            // softwareReleaseLB
            //
            resources.ApplyResources(this.softwareReleaseLB, "softwareReleaseLB");
            this.softwareReleaseLB.Name = "softwareReleaseLB";
            //
            // softwareReleaseTBPanel
            //
            resources.ApplyResources(this.softwareReleaseTBPanel, "softwareReleaseTBPanel");
            this.softwareReleaseTBPanel.Controls.Add(this.softwareReleaseTB);
            this.softwareReleaseTBPanel.Name = "softwareReleaseTBPanel";
            //
            // softwareReleaseTB
            //
            resources.ApplyResources(this.softwareReleaseTB, "softwareReleaseTB");
            this.softwareReleaseTB.Name = "softwareReleaseTB";
            this.softwareReleaseTB.ReadOnly = true;
            //
            // serialNumberLBPanel
            //
            resources.ApplyResources(this.serialNumberLBPanel, "serialNumberLBPanel");
            this.serialNumberLBPanel.Controls.Add(this.serialNumberLB);
            this.serialNumberLBPanel.Name = "serialNumberLBPanel";
            //
            // serialNumberLB
            //
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            //
            // serialNumberTBPanel
            //
            resources.ApplyResources(this.serialNumberTBPanel, "serialNumberTBPanel");
            this.serialNumberTBPanel.Controls.Add(this.serialNumberTB);
            this.serialNumberTBPanel.Name = "serialNumberTBPanel";
            //
            // serialNumberTB
            //
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            //
            // infoLBPanel
            //
            resources.ApplyResources(this.infoLBPanel, "infoLBPanel");
            this.infoLBPanel.Controls.Add(this.infoLB);
            this.infoLBPanel.Name = "infoLBPanel";
            //
            // infoTBPanel
            //
            resources.ApplyResources(this.infoTBPanel, "infoTBPanel");
            this.infoTBPanel.Controls.Add(this.infoRTB);
            this.infoTBPanel.Name = "infoTBPanel";
            //
            // ProfiNetModule2UpdatePageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetModule2UpdatePageControl";
            this.centerTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.nameLBPanel.ResumeLayout(false);
            this.nameLBPanel.PerformLayout();
            this.nameTBPanel.ResumeLayout(false);
            this.nameTBPanel.PerformLayout();
            this.positionLBPanel.ResumeLayout(false);
            this.positionLBPanel.PerformLayout();
            this.positionTBPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.hardwareReleaseLBPanel.ResumeLayout(false);
            this.hardwareReleaseLBPanel.PerformLayout();
            this.hardwareReleaseTBPanel.ResumeLayout(false);
            this.hardwareReleaseTBPanel.PerformLayout();
            this.softwareReleaseLBPanel.ResumeLayout(false);
            this.softwareReleaseLBPanel.PerformLayout();
            this.softwareReleaseTBPanel.ResumeLayout(false);
            this.softwareReleaseTBPanel.PerformLayout();
            this.serialNumberLBPanel.ResumeLayout(false);
            this.serialNumberLBPanel.PerformLayout();
            this.serialNumberTBPanel.ResumeLayout(false);
            this.serialNumberTBPanel.PerformLayout();
            this.infoLBPanel.ResumeLayout(false);
            this.infoLBPanel.PerformLayout();
            this.infoTBPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.RichTextBox infoRTB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel nameLBPanel;
        private System.Windows.Forms.Panel nameTBPanel;
        private System.Windows.Forms.Panel positionLBPanel;
        private System.Windows.Forms.Panel positionTBPanel;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Panel hardwareReleaseLBPanel;
        private System.Windows.Forms.Panel hardwareReleaseTBPanel;
        private System.Windows.Forms.Panel softwareReleaseLBPanel;
        private System.Windows.Forms.Panel softwareReleaseTBPanel;
        private System.Windows.Forms.Panel serialNumberLBPanel;
        private System.Windows.Forms.Panel serialNumberTBPanel;
        private System.Windows.Forms.Panel infoLBPanel;
        private System.Windows.Forms.Panel infoTBPanel;
        private System.Windows.Forms.Label hardwareReleaseLB;
        private System.Windows.Forms.TextBox hardwareReleaseTB;
        private System.Windows.Forms.Label softwareReleaseLB;
        private System.Windows.Forms.TextBox softwareReleaseTB;
        private System.Windows.Forms.Label serialNumberLB;
        private System.Windows.Forms.TextBox serialNumberTB;
    }
}

using System;
namespace ValriNia.P700
{
    partial class COMPagePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(COMPagePanel));
            this.portNameLB = new System.Windows.Forms.Label();
            this.portNameTB = new System.Windows.Forms.TextBox();
            this.baudrateLB = new System.Windows.Forms.Label();
            this.databitLB = new System.Windows.Forms.Label();
            this.checkbitLB = new System.Windows.Forms.Label();
            this.stopbitLB = new System.Windows.Forms.Label();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.baudrateCBB = new System.Windows.Forms.ComboBox();
            this.databitCBB = new System.Windows.Forms.ComboBox();
            this.checkbitCBB = new System.Windows.Forms.ComboBox();
            this.stopbitCBB = new System.Windows.Forms.ComboBox();
            this.timeoutTB = new System.Windows.Forms.TextBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // portNameLB
            // 
            resources.ApplyResources(this.portNameLB, "portNameLB");
            this.portNameLB.Name = "portNameLB";
            // 
            // portNameTB
            // 
            resources.ApplyResources(this.portNameTB, "portNameTB");
            this.portNameTB.Name = "portNameTB";
            this.portNameTB.ReadOnly = true;
            // 
            // baudrateLB
            // 
            resources.ApplyResources(this.baudrateLB, "baudrateLB");
            this.baudrateLB.Name = "baudrateLB";
            // 
            // databitLB
            // 
            resources.ApplyResources(this.databitLB, "databitLB");
            this.databitLB.Name = "databitLB";
            // 
            // checkbitLB
            // 
            resources.ApplyResources(this.checkbitLB, "checkbitLB");
            this.checkbitLB.Name = "checkbitLB";
            // 
            // stopbitLB
            // 
            resources.ApplyResources(this.stopbitLB, "stopbitLB");
            this.stopbitLB.Name = "stopbitLB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // baudrateCBB
            // 
            this.baudrateCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudrateCBB.FormattingEnabled = true;
            resources.ApplyResources(this.baudrateCBB, "baudrateCBB");
            this.baudrateCBB.Name = "baudrateCBB";
            this.baudrateCBB.SelectedIndexChanged += new System.EventHandler(this.baudrateCBB_SelectedIndexChanged);
            // 
            // databitCBB
            // 
            this.databitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.databitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.databitCBB, "databitCBB");
            this.databitCBB.Name = "databitCBB";
            this.databitCBB.SelectedIndexChanged += new System.EventHandler(this.databitCBB_SelectedIndexChanged);
            // 
            // checkbitCBB
            // 
            this.checkbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkbitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.checkbitCBB, "checkbitCBB");
            this.checkbitCBB.Name = "checkbitCBB";
            this.checkbitCBB.SelectedIndexChanged += new System.EventHandler(this.checkbitCBB_SelectedIndexChanged);
            // 
            // stopbitCBB
            // 
            this.stopbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopbitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.stopbitCBB, "stopbitCBB");
            this.stopbitCBB.Name = "stopbitCBB";
            this.stopbitCBB.SelectedIndexChanged += new System.EventHandler(this.stopbitCBB_SelectedIndexChanged);
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            this.timeoutTB.TextChanged += new System.EventHandler(this.timeoutTB_TextChanged);
            this.timeoutTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.timeoutTB_KeyPress);
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.timeoutUnitLB);
            this.contentPanel.Controls.Add(this.timeoutTB);
            this.contentPanel.Controls.Add(this.timeoutLB);
            this.contentPanel.Controls.Add(this.stopbitCBB);
            this.contentPanel.Controls.Add(this.stopbitLB);
            this.contentPanel.Controls.Add(this.checkbitCBB);
            this.contentPanel.Controls.Add(this.checkbitLB);
            this.contentPanel.Controls.Add(this.databitCBB);
            this.contentPanel.Controls.Add(this.databitLB);
            this.contentPanel.Controls.Add(this.baudrateCBB);
            this.contentPanel.Controls.Add(this.baudrateLB);
            this.contentPanel.Controls.Add(this.portNameTB);
            this.contentPanel.Controls.Add(this.portNameLB);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // COMPagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.contentPanel);
            this.Name = "COMPagePanel";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label portNameLB;
        private System.Windows.Forms.TextBox portNameTB;
        private System.Windows.Forms.Label baudrateLB;
        private System.Windows.Forms.Label databitLB;
        private System.Windows.Forms.Label checkbitLB;
        private System.Windows.Forms.Label stopbitLB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.ComboBox baudrateCBB;
        private System.Windows.Forms.ComboBox databitCBB;
        private System.Windows.Forms.ComboBox checkbitCBB;
        private System.Windows.Forms.ComboBox stopbitCBB;
        private System.Windows.Forms.TextBox timeoutTB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.Panel contentPanel;
    }
}

using Mimevan.Tools.App.Local;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValriNia.P700
{
    partial class CM730ConfigurationForm
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM730ConfigurationForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethGroupPanel = new ValriNia.P700.CM730ETHGroupPanel();
            this.comGB = new System.Windows.Forms.GroupBox();
            this.comGroupPanel = new ValriNia.P700.CM730COMGroupPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.ethGB.SuspendLayout();
            this.comGB.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Window;
            this.buttonPanel.Controls.Add(this.saveBtn);
            this.buttonPanel.Controls.Add(this.resetBtn);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // contentFLP
            // 
            resources.ApplyResources(this.contentFLP, "contentFLP");
            this.contentFLP.Controls.Add(this.ethGB);
            this.contentFLP.Controls.Add(this.comGB);
            this.contentFLP.Name = "contentFLP";
            // 
            // ethGB
            // 
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethGroupPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // ethGroupPanel
            // 
            resources.ApplyResources(this.ethGroupPanel, "ethGroupPanel");
            this.ethGroupPanel.Name = "ethGroupPanel";
            // 
            // comGB
            // 
            resources.ApplyResources(this.comGB, "comGB");
            this.comGB.Controls.Add(this.comGroupPanel);
            this.comGB.Name = "comGB";
            this.comGB.TabStop = false;
            // 
            // comGroupPanel
            // 
            resources.ApplyResources(this.comGroupPanel, "comGroupPanel");
            this.comGroupPanel.Name = "comGroupPanel";
            this.comGroupPanel.ReadOnly = false;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentFLP);
            this.contentPanel.Controls.Add(this.buttonPanel);
            this.contentPanel.Name = "contentPanel";
            // 
            // CM730ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM730ConfigurationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CM730ConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.CM730ConfigurationForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.ethGB.ResumeLayout(false);
            this.comGB.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public CM730ETHGroupPanel ETHGroupPanel { get => ethGroupPanel; set => ethGroupPanel = value; }

        [AppInjection]
        public CM730COMGroupPanel COMGroupPanel { get => comGroupPanel; set => comGroupPanel = value; }
        
        private Panel buttonPanel;
        private Button saveBtn;
        private Button resetBtn;
        private FlowLayoutPanel contentFLP;
        private GroupBox ethGB;
        private CM730ETHGroupPanel ethGroupPanel;
        private Panel contentPanel;
        private GroupBox comGB;
        private CM730COMGroupPanel comGroupPanel;
    }
}

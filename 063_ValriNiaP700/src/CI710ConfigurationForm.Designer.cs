namespace ValriNia.P700
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// CI710配置窗体。
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchFileName", Justification = "Reviewed.")]
    public partial class CI710ConfigurationForm : Form, ISytavikEditingForm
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CI710ConfigurationForm));
            this.buttonPanel = new Panel();
            this.saveBtn = new Button();
            this.resetBtn = new Button();
            this.contentFLP = new FlowLayoutPanel();
            this.ethGB = new GroupBox();
            this.ethGroupPanel = new ETHGroupPanel();
            this.comGB = new GroupBox();
            this.comGroupPanel = new COMGroupPanel();
            this.redundanceGB = new GroupBox();
            this.redundanceCBB = new CheckBox();
            this.busModeGB = new GroupBox();
            this.backPanelBusModeCBB = new ComboBox();
            this.backPanelBusModeLB = new Label();
            this.extendBusModeCBB = new ComboBox();
            this.extendBusModeLB = new Label();
            this.contentPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.ethGB.SuspendLayout();
            this.comGB.SuspendLayout();
            this.redundanceGB.SuspendLayout();
            this.busModeGB.SuspendLayout();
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
            this.contentFLP.Controls.Add(this.redundanceGB);
            this.contentFLP.Controls.Add(this.busModeGB);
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
            // redundanceGB
            // 
            resources.ApplyResources(this.redundanceGB, "redundanceGB");
            this.redundanceGB.Controls.Add(this.redundanceCBB);
            this.redundanceGB.Name = "redundanceGB";
            this.redundanceGB.TabStop = false;
            // 
            // redundanceCBB
            // 
            resources.ApplyResources(this.redundanceCBB, "redundanceCBB");
            this.redundanceCBB.Name = "redundanceCBB";
            this.redundanceCBB.UseVisualStyleBackColor = true;
            this.redundanceCBB.CheckedChanged += new System.EventHandler(this.redundanceCBB_CheckedChanged);
            // 
            // busModeGB
            // 
            resources.ApplyResources(this.busModeGB, "busModeGB");
            this.busModeGB.Controls.Add(this.backPanelBusModeCBB);
            this.busModeGB.Controls.Add(this.backPanelBusModeLB);
            this.busModeGB.Controls.Add(this.extendBusModeCBB);
            this.busModeGB.Controls.Add(this.extendBusModeLB);
            this.busModeGB.Name = "busModeGB";
            this.busModeGB.TabStop = false;
            // 
            // backPanelBusModeCBB
            // 
            resources.ApplyResources(this.backPanelBusModeCBB, "backPanelBusModeCBB");
            this.backPanelBusModeCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.backPanelBusModeCBB.FormattingEnabled = true;
            this.backPanelBusModeCBB.Name = "backPanelBusModeCBB";
            this.backPanelBusModeCBB.SelectedIndexChanged += new System.EventHandler(this.backPanelBusModeCBB_SelectedIndexChanged);
            // 
            // backPanelBusModeLB
            // 
            resources.ApplyResources(this.backPanelBusModeLB, "backPanelBusModeLB");
            this.backPanelBusModeLB.Name = "backPanelBusModeLB";
            // 
            // extendBusModeCBB
            // 
            resources.ApplyResources(this.extendBusModeCBB, "extendBusModeCBB");
            this.extendBusModeCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.extendBusModeCBB.FormattingEnabled = true;
            this.extendBusModeCBB.Name = "extendBusModeCBB";
            this.extendBusModeCBB.SelectedIndexChanged += new System.EventHandler(this.extendBusModeCBB_SelectedIndexChanged);
            // 
            // extendBusModeLB
            // 
            resources.ApplyResources(this.extendBusModeLB, "extendBusModeLB");
            this.extendBusModeLB.Name = "extendBusModeLB";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentFLP);
            this.contentPanel.Controls.Add(this.buttonPanel);
            this.contentPanel.Name = "contentPanel";
            // 
            // CI710ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CI710ConfigurationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.CI710ConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.CI710ConfigurationForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.ethGB.ResumeLayout(false);
            this.comGB.ResumeLayout(false);
            this.redundanceGB.ResumeLayout(false);
            this.redundanceGB.PerformLayout();
            this.busModeGB.ResumeLayout(false);
            this.busModeGB.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 保存按钮。
        /// </summary>
        private Button saveBtn;

        /// <summary>
        /// 重置按钮。
        /// </summary>
        private Button resetBtn;

        /// <summary>
        /// 按钮面板。
        /// </summary>
        private Panel buttonPanel;

        /// <summary>
        /// 内容FLP。
        /// </summary>
        private FlowLayoutPanel contentFLP;

        /// <summary>
        /// ETH分组框。
        /// </summary>
        private GroupBox ethGB;

        /// <summary>
        /// ETH组面板。
        /// </summary>
        private ETHGroupPanel ethGroupPanel;

        /// <summary>
        /// COM分组框。
        /// </summary>
        private GroupBox comGB;

        /// <summary>
        /// COM组面板。
        /// </summary>
        private COMGroupPanel comGroupPanel;

        /// <summary>
        /// 冗余分组框。
        /// </summary>
        private GroupBox redundanceGB;

        /// <summary>
        /// 冗余复选框。
        /// </summary>
        private CheckBox redundanceCBB;

        /// <summary>
        /// 内容面板。
        /// </summary>
        private Panel contentPanel;

        /// <summary>
        /// 总线模式分组框。
        /// </summary>
        private GroupBox busModeGB;

        /// <summary>
        /// 背板总线模式组合框。
        /// </summary>
        private ComboBox backPanelBusModeCBB;

        /// <summary>
        /// 背板总线模式标签。
        /// </summary>
        private Label backPanelBusModeLB;

        /// <summary>
        /// 扩展总线模式组合框。
        /// </summary>
        private ComboBox extendBusModeCBB;

        /// <summary>
        /// 扩展总线模式标签。
        /// </summary>
        private Label extendBusModeLB;
    }
}

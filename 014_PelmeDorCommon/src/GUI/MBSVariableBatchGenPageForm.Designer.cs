namespace PelmeDor.Common.GUI
{
    partial class MBSVariableBatchGenPageForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableBatchGenPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.nameGB = new System.Windows.Forms.GroupBox();
            this.namePreviewDetailLB = new System.Windows.Forms.Label();
            this.namePreviewLB = new System.Windows.Forms.Label();
            this.nameLeadZeroCB = new System.Windows.Forms.CheckBox();
            this.nameEndNUD = new System.Windows.Forms.NumericUpDown();
            this.nameEndLB = new System.Windows.Forms.Label();
            this.nameStartNUD = new System.Windows.Forms.NumericUpDown();
            this.nameStartLB = new System.Windows.Forms.Label();
            this.nameInfoLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.VariableNameBox();
            this.addressGB = new System.Windows.Forms.GroupBox();
            this.addressPreviewDetailLB = new System.Windows.Forms.Label();
            this.addressPreviewLB = new System.Windows.Forms.Label();
            this.addressStartNUD = new System.Windows.Forms.NumericUpDown();
            this.addressStartLB = new System.Windows.Forms.Label();
            this.addressInfoLB = new System.Windows.Forms.Label();
            this.addressTB = new System.Windows.Forms.VariableNameBox();
            this.dataTypeCBB = new System.Windows.Forms.ComboBox();
            this.dataTypeLB = new System.Windows.Forms.Label();
            this.descGB = new System.Windows.Forms.GroupBox();
            this.descLB = new System.Windows.Forms.Label();
            this.ioTypeCBB = new System.Windows.Forms.ComboBox();
            this.ioTypeLB = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.opcCB = new System.Windows.Forms.CheckBox();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.nameGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameEndNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameStartNUD)).BeginInit();
            this.addressGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressStartNUD)).BeginInit();
            this.descGB.SuspendLayout();
            this.SuspendLayout();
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
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentTLP);
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentFLP, 1, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // contentFLP
            // 
            resources.ApplyResources(this.contentFLP, "contentFLP");
            this.contentFLP.Controls.Add(this.nameGB);
            this.contentFLP.Controls.Add(this.addressGB);
            this.contentFLP.Controls.Add(this.descGB);
            this.contentFLP.Name = "contentFLP";
            // 
            // nameGB
            // 
            resources.ApplyResources(this.nameGB, "nameGB");
            this.nameGB.Controls.Add(this.namePreviewDetailLB);
            this.nameGB.Controls.Add(this.namePreviewLB);
            this.nameGB.Controls.Add(this.nameLeadZeroCB);
            this.nameGB.Controls.Add(this.nameEndNUD);
            this.nameGB.Controls.Add(this.nameEndLB);
            this.nameGB.Controls.Add(this.nameStartNUD);
            this.nameGB.Controls.Add(this.nameStartLB);
            this.nameGB.Controls.Add(this.nameInfoLB);
            this.nameGB.Controls.Add(this.nameTB);
            this.nameGB.Name = "nameGB";
            this.nameGB.TabStop = false;
            // 
            // namePreviewDetailLB
            // 
            resources.ApplyResources(this.namePreviewDetailLB, "namePreviewDetailLB");
            this.namePreviewDetailLB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.namePreviewDetailLB.Name = "namePreviewDetailLB";
            // 
            // namePreviewLB
            // 
            resources.ApplyResources(this.namePreviewLB, "namePreviewLB");
            this.namePreviewLB.Name = "namePreviewLB";
            // 
            // nameLeadZeroCB
            // 
            resources.ApplyResources(this.nameLeadZeroCB, "nameLeadZeroCB");
            this.nameLeadZeroCB.Name = "nameLeadZeroCB";
            this.nameLeadZeroCB.UseVisualStyleBackColor = true;
            this.nameLeadZeroCB.CheckedChanged += new System.EventHandler(this.nameLeadZeroCB_CheckedChanged);
            // 
            // nameEndNUD
            // 
            resources.ApplyResources(this.nameEndNUD, "nameEndNUD");
            this.nameEndNUD.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nameEndNUD.Name = "nameEndNUD";
            this.nameEndNUD.Value = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.nameEndNUD.ValueChanged += new System.EventHandler(this.nameEndNUD_ValueChanged);
            // 
            // nameEndLB
            // 
            resources.ApplyResources(this.nameEndLB, "nameEndLB");
            this.nameEndLB.Name = "nameEndLB";
            // 
            // nameStartNUD
            // 
            resources.ApplyResources(this.nameStartNUD, "nameStartNUD");
            this.nameStartNUD.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nameStartNUD.Name = "nameStartNUD";
            this.nameStartNUD.ValueChanged += new System.EventHandler(this.nameStartNUD_ValueChanged);
            // 
            // nameStartLB
            // 
            resources.ApplyResources(this.nameStartLB, "nameStartLB");
            this.nameStartLB.Name = "nameStartLB";
            // 
            // nameInfoLB
            // 
            resources.ApplyResources(this.nameInfoLB, "nameInfoLB");
            this.nameInfoLB.Name = "nameInfoLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ShortcutsEnabled = false;
            this.nameTB.TextChanged += new System.EventHandler(this.nameTB_TextChanged);
            // 
            // addressGB
            // 
            resources.ApplyResources(this.addressGB, "addressGB");
            this.addressGB.Controls.Add(this.addressPreviewDetailLB);
            this.addressGB.Controls.Add(this.addressPreviewLB);
            this.addressGB.Controls.Add(this.addressStartNUD);
            this.addressGB.Controls.Add(this.addressStartLB);
            this.addressGB.Controls.Add(this.addressInfoLB);
            this.addressGB.Controls.Add(this.addressTB);
            this.addressGB.Controls.Add(this.dataTypeCBB);
            this.addressGB.Controls.Add(this.dataTypeLB);
            this.addressGB.Name = "addressGB";
            this.addressGB.TabStop = false;
            // 
            // addressPreviewDetailLB
            // 
            resources.ApplyResources(this.addressPreviewDetailLB, "addressPreviewDetailLB");
            this.addressPreviewDetailLB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.addressPreviewDetailLB.Name = "addressPreviewDetailLB";
            // 
            // addressPreviewLB
            // 
            resources.ApplyResources(this.addressPreviewLB, "addressPreviewLB");
            this.addressPreviewLB.Name = "addressPreviewLB";
            // 
            // addressStartNUD
            // 
            resources.ApplyResources(this.addressStartNUD, "addressStartNUD");
            this.addressStartNUD.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.addressStartNUD.Name = "addressStartNUD";
            this.addressStartNUD.ValueChanged += new System.EventHandler(this.addressStartNUD_ValueChanged);
            // 
            // addressStartLB
            // 
            resources.ApplyResources(this.addressStartLB, "addressStartLB");
            this.addressStartLB.Name = "addressStartLB";
            // 
            // addressInfoLB
            // 
            resources.ApplyResources(this.addressInfoLB, "addressInfoLB");
            this.addressInfoLB.Name = "addressInfoLB";
            // 
            // addressTB
            // 
            resources.ApplyResources(this.addressTB, "addressTB");
            this.addressTB.Name = "addressTB";
            this.addressTB.ShortcutsEnabled = false;
            this.addressTB.TextChanged += new System.EventHandler(this.addressTB_TextChanged);
            // 
            // dataTypeCBB
            // 
            resources.ApplyResources(this.dataTypeCBB, "dataTypeCBB");
            this.dataTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataTypeCBB.FormattingEnabled = true;
            this.dataTypeCBB.Name = "dataTypeCBB";
            this.dataTypeCBB.SelectedIndexChanged += new System.EventHandler(this.dataTypeCBB_SelectedIndexChanged);
            // 
            // dataTypeLB
            // 
            resources.ApplyResources(this.dataTypeLB, "dataTypeLB");
            this.dataTypeLB.Name = "dataTypeLB";
            // 
            // descGB
            // 
            resources.ApplyResources(this.descGB, "descGB");
            this.descGB.Controls.Add(this.descLB);
            this.descGB.Controls.Add(this.ioTypeCBB);
            this.descGB.Controls.Add(this.ioTypeLB);
            this.descGB.Controls.Add(this.label1);
            this.descGB.Controls.Add(this.descRTB);
            this.descGB.Controls.Add(this.opcCB);
            this.descGB.Name = "descGB";
            this.descGB.TabStop = false;
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // ioTypeCBB
            // 
            resources.ApplyResources(this.ioTypeCBB, "ioTypeCBB");
            this.ioTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ioTypeCBB.FormattingEnabled = true;
            this.ioTypeCBB.Name = "ioTypeCBB";
            // 
            // ioTypeLB
            // 
            resources.ApplyResources(this.ioTypeLB, "ioTypeLB");
            this.ioTypeLB.Name = "ioTypeLB";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            // 
            // opcCB
            // 
            resources.ApplyResources(this.opcCB, "opcCB");
            this.opcCB.Name = "opcCB";
            this.opcCB.UseVisualStyleBackColor = true;
            // 
            // MBSVariableBatchGenPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MBSVariableBatchGenPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MBSVariableBatchGenPageForm_FormClosing);
            this.Load += new System.EventHandler(this.MBSVariableBatchGenPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.nameGB.ResumeLayout(false);
            this.nameGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameEndNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameStartNUD)).EndInit();
            this.addressGB.ResumeLayout(false);
            this.addressGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressStartNUD)).EndInit();
            this.descGB.ResumeLayout(false);
            this.descGB.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.FlowLayoutPanel contentFLP;
        private System.Windows.Forms.GroupBox nameGB;
        private System.Windows.Forms.GroupBox addressGB;
        private System.Windows.Forms.GroupBox descGB;
        private System.Windows.Forms.VariableNameBox nameTB;
        private System.Windows.Forms.Label nameInfoLB;
        private System.Windows.Forms.Label nameStartLB;
        private System.Windows.Forms.Label nameEndLB;
        private System.Windows.Forms.NumericUpDown nameStartNUD;
        private System.Windows.Forms.NumericUpDown nameEndNUD;
        private System.Windows.Forms.CheckBox nameLeadZeroCB;
        private System.Windows.Forms.Label namePreviewLB;
        private System.Windows.Forms.Label namePreviewDetailLB;
        private System.Windows.Forms.Label dataTypeLB;
        private System.Windows.Forms.ComboBox dataTypeCBB;
        private System.Windows.Forms.VariableNameBox addressTB;
        private System.Windows.Forms.Label addressInfoLB;
        private System.Windows.Forms.NumericUpDown addressStartNUD;
        private System.Windows.Forms.Label addressStartLB;
        private System.Windows.Forms.Label addressPreviewDetailLB;
        private System.Windows.Forms.Label addressPreviewLB;
        private System.Windows.Forms.CheckBox opcCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox descRTB;
        private System.Windows.Forms.Label ioTypeLB;
        private System.Windows.Forms.ComboBox ioTypeCBB;
        private System.Windows.Forms.Label descLB;
    }
}

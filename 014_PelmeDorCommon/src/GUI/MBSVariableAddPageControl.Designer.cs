namespace PelmeDor.Common.GUI
{
    partial class MBSVariableAddPageControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableAddPageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.VariableNameBox();
            this.dataTypeLB = new System.Windows.Forms.Label();
            this.dataTypeCBB = new System.Windows.Forms.ComboBox();
            this.iotTypeLB = new System.Windows.Forms.Label();
            this.ioTypeCBB = new System.Windows.Forms.ComboBox();
            this.addrOffsetLB = new System.Windows.Forms.Label();
            this.addrOffsetTB = new System.Windows.Forms.IntegerBox();
            this.bitOffsetLB = new System.Windows.Forms.Label();
            this.bitOffsetCBB = new System.Windows.Forms.ComboBox();
            this.descLB = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.opcCB = new System.Windows.Forms.CheckBox();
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
            this.nameTB.ShortcutsEnabled = false;
            // 
            // dataTypeLB
            // 
            resources.ApplyResources(this.dataTypeLB, "dataTypeLB");
            this.dataTypeLB.Name = "dataTypeLB";
            // 
            // dataTypeCBB
            // 
            resources.ApplyResources(this.dataTypeCBB, "dataTypeCBB");
            this.dataTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataTypeCBB.FormattingEnabled = true;
            this.dataTypeCBB.Name = "dataTypeCBB";
            this.dataTypeCBB.SelectedIndexChanged += new System.EventHandler(this.dataTypeCBB_SelectedIndexChanged);
            // 
            // iotTypeLB
            // 
            resources.ApplyResources(this.iotTypeLB, "iotTypeLB");
            this.iotTypeLB.Name = "iotTypeLB";
            // 
            // ioTypeCBB
            // 
            resources.ApplyResources(this.ioTypeCBB, "ioTypeCBB");
            this.ioTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ioTypeCBB.FormattingEnabled = true;
            this.ioTypeCBB.Name = "ioTypeCBB";
            // 
            // addrOffsetLB
            // 
            resources.ApplyResources(this.addrOffsetLB, "addrOffsetLB");
            this.addrOffsetLB.Name = "addrOffsetLB";
            // 
            // addrOffsetTB
            // 
            resources.ApplyResources(this.addrOffsetTB, "addrOffsetTB");
            this.addrOffsetTB.Name = "addrOffsetTB";
            // 
            // bitOffsetLB
            // 
            resources.ApplyResources(this.bitOffsetLB, "bitOffsetLB");
            this.bitOffsetLB.Name = "bitOffsetLB";
            // 
            // bitOffsetCBB
            // 
            resources.ApplyResources(this.bitOffsetCBB, "bitOffsetCBB");
            this.bitOffsetCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bitOffsetCBB.FormattingEnabled = true;
            this.bitOffsetCBB.Items.AddRange(new object[] {
            resources.GetString("bitOffsetCBB.Items"),
            resources.GetString("bitOffsetCBB.Items1"),
            resources.GetString("bitOffsetCBB.Items2"),
            resources.GetString("bitOffsetCBB.Items3"),
            resources.GetString("bitOffsetCBB.Items4"),
            resources.GetString("bitOffsetCBB.Items5"),
            resources.GetString("bitOffsetCBB.Items6"),
            resources.GetString("bitOffsetCBB.Items7")});
            this.bitOffsetCBB.Name = "bitOffsetCBB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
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
            // MBSVariableAddPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.opcCB);
            this.Controls.Add(this.descRTB);
            this.Controls.Add(this.descLB);
            this.Controls.Add(this.bitOffsetCBB);
            this.Controls.Add(this.bitOffsetLB);
            this.Controls.Add(this.addrOffsetTB);
            this.Controls.Add(this.addrOffsetLB);
            this.Controls.Add(this.ioTypeCBB);
            this.Controls.Add(this.iotTypeLB);
            this.Controls.Add(this.dataTypeCBB);
            this.Controls.Add(this.dataTypeLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "MBSVariableAddPageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.VariableNameBox nameTB;
        private System.Windows.Forms.Label dataTypeLB;
        private System.Windows.Forms.ComboBox dataTypeCBB;
        private System.Windows.Forms.Label iotTypeLB;
        private System.Windows.Forms.ComboBox ioTypeCBB;
        private System.Windows.Forms.Label addrOffsetLB;
        private System.Windows.Forms.IntegerBox addrOffsetTB;
        private System.Windows.Forms.Label bitOffsetLB;
        private System.Windows.Forms.ComboBox bitOffsetCBB;
        private System.Windows.Forms.Label descLB;
        private System.Windows.Forms.RichTextBox descRTB;
        private System.Windows.Forms.CheckBox opcCB;
    }
}

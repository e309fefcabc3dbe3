namespace PelmeDor.P700.GUI
{
    partial class ModBusCOMPortPageForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusCOMPortPageForm));
            this.stopBitCBB = new System.Windows.Forms.ComboBox();
            this.checkBitCBB = new System.Windows.Forms.ComboBox();
            this.stopBitLB = new System.Windows.Forms.Label();
            this.checkBitLB = new System.Windows.Forms.Label();
            this.dataBitCBB = new System.Windows.Forms.ComboBox();
            this.baudRateCBB = new System.Windows.Forms.ComboBox();
            this.dataBitLB = new System.Windows.Forms.Label();
            this.baudRateLB = new System.Windows.Forms.Label();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.intervalLB = new System.Windows.Forms.Label();
            this.intervalTB = new System.Windows.Forms.IntegerBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.intervalUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.stopBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBitCBB.FormattingEnabled = true;
            this.stopBitCBB.Items.AddRange(new object[] {
            resources.GetString("stopBitCBB.Items"),
            resources.GetString("stopBitCBB.Items1"),
            resources.GetString("stopBitCBB.Items2")});
            resources.ApplyResources(this.stopBitCBB, "stopBitCBB");
            this.stopBitCBB.Name = "stopBitCBB";
            this.checkBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkBitCBB.FormattingEnabled = true;
            this.checkBitCBB.Items.AddRange(new object[] {
            resources.GetString("checkBitCBB.Items"),
            resources.GetString("checkBitCBB.Items1"),
            resources.GetString("checkBitCBB.Items2"),
            resources.GetString("checkBitCBB.Items3"),
            resources.GetString("checkBitCBB.Items4")});
            resources.ApplyResources(this.checkBitCBB, "checkBitCBB");
            this.checkBitCBB.Name = "checkBitCBB";
            resources.ApplyResources(this.stopBitLB, "stopBitLB");
            this.stopBitLB.Name = "stopBitLB";
            resources.ApplyResources(this.checkBitLB, "checkBitLB");
            this.checkBitLB.Name = "checkBitLB";
            this.dataBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBitCBB.FormattingEnabled = true;
            this.dataBitCBB.Items.AddRange(new object[] {
            resources.GetString("dataBitCBB.Items"),
            resources.GetString("dataBitCBB.Items1")});
            resources.ApplyResources(this.dataBitCBB, "dataBitCBB");
            this.dataBitCBB.Name = "dataBitCBB";
            this.baudRateCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateCBB.FormattingEnabled = true;
            this.baudRateCBB.Items.AddRange(new object[] {
            resources.GetString("baudRateCBB.Items"),
            resources.GetString("baudRateCBB.Items1"),
            resources.GetString("baudRateCBB.Items2"),
            resources.GetString("baudRateCBB.Items3"),
            resources.GetString("baudRateCBB.Items4"),
            resources.GetString("baudRateCBB.Items5"),
            resources.GetString("baudRateCBB.Items6"),
            resources.GetString("baudRateCBB.Items7"),
            resources.GetString("baudRateCBB.Items8"),
            resources.GetString("baudRateCBB.Items9")});
            resources.ApplyResources(this.baudRateCBB, "baudRateCBB");
            this.baudRateCBB.Name = "baudRateCBB";
            resources.ApplyResources(this.dataBitLB, "dataBitLB");
            this.dataBitLB.Name = "dataBitLB";
            resources.ApplyResources(this.baudRateLB, "baudRateLB");
            this.baudRateLB.Name = "baudRateLB";
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            resources.ApplyResources(this.intervalLB, "intervalLB");
            this.intervalLB.Name = "intervalLB";
            resources.ApplyResources(this.intervalTB, "intervalTB");
            this.intervalTB.Name = "intervalTB";
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            resources.ApplyResources(this.intervalUnitLB, "intervalUnitLB");
            this.intervalUnitLB.Name = "intervalUnitLB";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.intervalUnitLB);
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.intervalTB);
            this.Controls.Add(this.intervalLB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.stopBitCBB);
            this.Controls.Add(this.checkBitCBB);
            this.Controls.Add(this.stopBitLB);
            this.Controls.Add(this.checkBitLB);
            this.Controls.Add(this.dataBitCBB);
            this.Controls.Add(this.baudRateCBB);
            this.Controls.Add(this.dataBitLB);
            this.Controls.Add(this.baudRateLB);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.resetBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModBusCOMPortPageForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ModBusCOMPortPageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox stopBitCBB;
        private System.Windows.Forms.ComboBox checkBitCBB;
        private System.Windows.Forms.Label stopBitLB;
        private System.Windows.Forms.Label checkBitLB;
        private System.Windows.Forms.ComboBox dataBitCBB;
        private System.Windows.Forms.ComboBox baudRateCBB;
        private System.Windows.Forms.Label dataBitLB;
        private System.Windows.Forms.Label baudRateLB;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label intervalLB;
        private System.Windows.Forms.IntegerBox intervalTB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.Label intervalUnitLB;
    }
}

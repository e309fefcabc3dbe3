namespace PelmeDor.Common.TMMM.GUI
{
    partial class MemoryPartPageControl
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
            this.SuspendLayout();
            // 
            // MemoryPartPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "MemoryPartPageControl";
            this.Size = new System.Drawing.Size(100, 400);
            this.ResumeLayout(false);
        }
    }
}

namespace PelmeDor.Common.GUI
{
    partial class ProfiNetMenuPageControl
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
            // ProfiNetMenuPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ProfiNetMenuPageControl";
            this.Size = new System.Drawing.Size(480, 50);
            this.SizeChanged += new System.EventHandler(this.ProfiNetMenuPageControl_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}

namespace PelmeDor.Simulation {
    partial class TSExplorer {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            this.contentPanel.Size = new System.Drawing.Size(598, 424);
            this.treeView.Font = new System.Drawing.Font("宋体", 9F);
            this.treeView.LineColor = System.Drawing.Color.Black;
            this.treeView.Size = new System.Drawing.Size(150, 424);
            this.splitContainer.Size = new System.Drawing.Size(752, 424);
            this.splitContainer.SplitterDistance = 150;
            this.splitContainer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseUp);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TSExplorer";
            this.Size = new System.Drawing.Size(752, 424);
            this.Load += new System.EventHandler(this.HardwareTreeView_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

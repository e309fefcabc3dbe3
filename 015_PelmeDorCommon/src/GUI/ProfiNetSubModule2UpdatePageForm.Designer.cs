namespace PelmeDor.Common.GUI
{
    partial class ProfiNetSubModule2UpdatePageForm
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

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSubModule2UpdatePageForm));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBTn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Controls.Add(this.contentPanel, 0, 0);
            this.centerTLP.Name = "centerTLP";
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBTn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            resources.ApplyResources(this.cancelBTn, "cancelBTn");
            this.cancelBTn.Name = "cancelBTn";
            this.cancelBTn.UseVisualStyleBackColor = true;
            this.cancelBTn.Click += new System.EventHandler(this.cancelBTn_Click);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetSubModule2UpdatePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfiNetSubModule2UpdatePageForm_FormClosing);
            this.Load += new System.EventHandler(this.ProfiNetSubModule2UpdatePageForm_Load);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBTn;
        private System.Windows.Forms.Panel contentPanel;
    }
}

namespace ValriNia.P600.Remoter
{
    partial class FBUTaskPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBUTaskPage));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);

            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Controls.Add(this.topPanel, 0, 0);
            this.centerTLP.Name = "centerTLP";

            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.cancelBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";

            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.contentPanel);
            this.topPanel.Name = "topPanel";

            this.contentPanel.Controls.Add(this.contentTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";

            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Name = "contentTLP";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "FBUTaskPage";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FBUTaskPage_FormClosing);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
    }
}

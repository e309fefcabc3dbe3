namespace ValriNia.P600.GUI
{
    partial class PU620ETHAPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU620ETHAPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.eth1GB = new System.Windows.Forms.GroupBox();
            this.eth2GB = new System.Windows.Forms.GroupBox();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.eth1GB, 1, 1);
            this.topTLP.Controls.Add(this.eth2GB, 3, 1);
            this.topTLP.Name = "topTLP";
            // 
            // eth1GB
            // 
            resources.ApplyResources(this.eth1GB, "eth1GB");
            this.eth1GB.Name = "eth1GB";
            this.eth1GB.TabStop = false;
            // 
            // eth2GB
            // 
            resources.ApplyResources(this.eth2GB, "eth2GB");
            this.eth2GB.Name = "eth2GB";
            this.eth2GB.TabStop = false;
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // PU620ETHAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU620ETHAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.GroupBox eth1GB;
        private System.Windows.Forms.GroupBox eth2GB;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
    }
}

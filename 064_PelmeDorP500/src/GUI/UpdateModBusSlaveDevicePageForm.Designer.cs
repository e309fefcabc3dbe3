namespace PelmeDor.P500.GUI
{
    partial class UpdateModBusSlaveDevicePageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateModBusSlaveDevicePageForm));
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.conentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP.SuspendLayout();
            this.conentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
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
            // conentTLP
            // 
            resources.ApplyResources(this.conentTLP, "conentTLP");
            this.conentTLP.Controls.Add(this.markPanel, 1, 1);
            this.conentTLP.Name = "conentTLP";
            // 
            // UpdateModBusSlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.conentTLP);
            this.Controls.Add(this.buttonTLP);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateModBusSlaveDevicePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateModBusSlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateModBusSlaveDevicePageForm_Load);
            this.buttonTLP.ResumeLayout(false);
            this.conentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel markPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel conentTLP;
    }
}

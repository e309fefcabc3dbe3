namespace PelmeDor.P500.GUI
{
    partial class UpdateCustomLOCListPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCustomLOCListPageControl));
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.locLB = new System.Windows.Forms.ListBox();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.rightTLP = new System.Windows.Forms.TableLayoutPanel();
            this.namePanel = new System.Windows.Forms.Panel();
            this.nameTLP = new System.Windows.Forms.TableLayoutPanel();
            this.nameMarkPanel = new System.Windows.Forms.Panel();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.nameLB = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.addBtn = new System.Windows.Forms.Button();
            this.updateBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.rightContentPanel = new System.Windows.Forms.Panel();
            this.rightContentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.addedIOLB = new System.Windows.Forms.Label();
            this.addibleIOLB = new System.Windows.Forms.Label();
            this.leftIOLB = new System.Windows.Forms.ListBox();
            this.rightIOLB = new System.Windows.Forms.ListBox();
            this.centerButtonPanel = new System.Windows.Forms.Panel();
            this.centerButtonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.addIOBtn = new System.Windows.Forms.Button();
            this.upIOBtn = new System.Windows.Forms.Button();
            this.downIOBtn = new System.Windows.Forms.Button();
            this.deleteIOBtn = new System.Windows.Forms.Button();
            this.contentTLP.SuspendLayout();
            this.leftPanel.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.rightTLP.SuspendLayout();
            this.namePanel.SuspendLayout();
            this.nameTLP.SuspendLayout();
            this.nameMarkPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.rightContentPanel.SuspendLayout();
            this.rightContentTLP.SuspendLayout();
            this.centerButtonPanel.SuspendLayout();
            this.centerButtonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.leftPanel, 0, 0);
            this.contentTLP.Controls.Add(this.rightPanel, 1, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.locLB);
            resources.ApplyResources(this.leftPanel, "leftPanel");
            this.leftPanel.Name = "leftPanel";
            // 
            // locLB
            // 
            resources.ApplyResources(this.locLB, "locLB");
            this.locLB.FormattingEnabled = true;
            this.locLB.Name = "locLB";
            this.locLB.SelectedIndexChanged += new System.EventHandler(this.locLB_SelectedIndexChanged);
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.rightTLP);
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // rightTLP
            // 
            resources.ApplyResources(this.rightTLP, "rightTLP");
            this.rightTLP.Controls.Add(this.namePanel, 0, 0);
            this.rightTLP.Controls.Add(this.buttonPanel, 0, 2);
            this.rightTLP.Controls.Add(this.rightContentPanel, 0, 1);
            this.rightTLP.Name = "rightTLP";
            // 
            // namePanel
            // 
            this.namePanel.Controls.Add(this.nameTLP);
            resources.ApplyResources(this.namePanel, "namePanel");
            this.namePanel.Name = "namePanel";
            // 
            // nameTLP
            // 
            resources.ApplyResources(this.nameTLP, "nameTLP");
            this.nameTLP.Controls.Add(this.nameMarkPanel, 1, 0);
            this.nameTLP.Name = "nameTLP";
            // 
            // nameMarkPanel
            // 
            this.nameMarkPanel.Controls.Add(this.nameTB);
            this.nameMarkPanel.Controls.Add(this.nameLB);
            resources.ApplyResources(this.nameMarkPanel, "nameMarkPanel");
            this.nameMarkPanel.Name = "nameMarkPanel";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.addBtn, 1, 1);
            this.buttonTLP.Controls.Add(this.updateBtn, 3, 1);
            this.buttonTLP.Controls.Add(this.deleteBtn, 5, 1);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // addBtn
            // 
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // rightContentPanel
            // 
            this.rightContentPanel.Controls.Add(this.rightContentTLP);
            resources.ApplyResources(this.rightContentPanel, "rightContentPanel");
            this.rightContentPanel.Name = "rightContentPanel";
            // 
            // rightContentTLP
            // 
            resources.ApplyResources(this.rightContentTLP, "rightContentTLP");
            this.rightContentTLP.Controls.Add(this.addedIOLB, 1, 0);
            this.rightContentTLP.Controls.Add(this.addibleIOLB, 5, 0);
            this.rightContentTLP.Controls.Add(this.leftIOLB, 1, 1);
            this.rightContentTLP.Controls.Add(this.rightIOLB, 5, 1);
            this.rightContentTLP.Controls.Add(this.centerButtonPanel, 3, 1);
            this.rightContentTLP.Name = "rightContentTLP";
            // 
            // addedIOLB
            // 
            resources.ApplyResources(this.addedIOLB, "addedIOLB");
            this.addedIOLB.Name = "addedIOLB";
            // 
            // addibleIOLB
            // 
            resources.ApplyResources(this.addibleIOLB, "addibleIOLB");
            this.addibleIOLB.Name = "addibleIOLB";
            // 
            // leftIOLB
            // 
            resources.ApplyResources(this.leftIOLB, "leftIOLB");
            this.leftIOLB.FormattingEnabled = true;
            this.leftIOLB.Name = "leftIOLB";
            // 
            // rightIOLB
            // 
            resources.ApplyResources(this.rightIOLB, "rightIOLB");
            this.rightIOLB.FormattingEnabled = true;
            this.rightIOLB.Name = "rightIOLB";
            // 
            // centerButtonPanel
            // 
            this.centerButtonPanel.Controls.Add(this.centerButtonTLP);
            resources.ApplyResources(this.centerButtonPanel, "centerButtonPanel");
            this.centerButtonPanel.Name = "centerButtonPanel";
            // 
            // centerButtonTLP
            // 
            resources.ApplyResources(this.centerButtonTLP, "centerButtonTLP");
            this.centerButtonTLP.Controls.Add(this.addIOBtn, 0, 1);
            this.centerButtonTLP.Controls.Add(this.upIOBtn, 0, 3);
            this.centerButtonTLP.Controls.Add(this.downIOBtn, 0, 5);
            this.centerButtonTLP.Controls.Add(this.deleteIOBtn, 0, 7);
            this.centerButtonTLP.Name = "centerButtonTLP";
            // 
            // addIOBtn
            // 
            resources.ApplyResources(this.addIOBtn, "addIOBtn");
            this.addIOBtn.Name = "addIOBtn";
            this.addIOBtn.UseVisualStyleBackColor = true;
            this.addIOBtn.Click += new System.EventHandler(this.addIOBtn_Click);
            // 
            // upIOBtn
            // 
            resources.ApplyResources(this.upIOBtn, "upIOBtn");
            this.upIOBtn.Name = "upIOBtn";
            this.upIOBtn.UseVisualStyleBackColor = true;
            this.upIOBtn.Click += new System.EventHandler(this.upIOBtn_Click);
            // 
            // downIOBtn
            // 
            resources.ApplyResources(this.downIOBtn, "downIOBtn");
            this.downIOBtn.Name = "downIOBtn";
            this.downIOBtn.UseVisualStyleBackColor = true;
            this.downIOBtn.Click += new System.EventHandler(this.downIOBtn_Click);
            // 
            // deleteIOBtn
            // 
            resources.ApplyResources(this.deleteIOBtn, "deleteIOBtn");
            this.deleteIOBtn.Name = "deleteIOBtn";
            this.deleteIOBtn.UseVisualStyleBackColor = true;
            this.deleteIOBtn.Click += new System.EventHandler(this.deleteIOBtn_Click);
            // 
            // UpdateCustomLOCListPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "UpdateCustomLOCListPageControl";
            this.Load += new System.EventHandler(this.UpdateCustomLOCListPageControl_Load);
            this.contentTLP.ResumeLayout(false);
            this.leftPanel.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.rightTLP.ResumeLayout(false);
            this.namePanel.ResumeLayout(false);
            this.nameTLP.ResumeLayout(false);
            this.nameMarkPanel.ResumeLayout(false);
            this.nameMarkPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.rightContentPanel.ResumeLayout(false);
            this.rightContentTLP.ResumeLayout(false);
            this.rightContentTLP.PerformLayout();
            this.centerButtonPanel.ResumeLayout(false);
            this.centerButtonTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.ListBox locLB;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.TableLayoutPanel rightTLP;
        private System.Windows.Forms.Panel namePanel;
        private System.Windows.Forms.TableLayoutPanel nameTLP;
        private System.Windows.Forms.Panel nameMarkPanel;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button addBtn;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Panel rightContentPanel;
        private System.Windows.Forms.TableLayoutPanel rightContentTLP;
        private System.Windows.Forms.Label addedIOLB;
        private System.Windows.Forms.Label addibleIOLB;
        private System.Windows.Forms.ListBox leftIOLB;
        private System.Windows.Forms.ListBox rightIOLB;
        private System.Windows.Forms.Panel centerButtonPanel;
        private System.Windows.Forms.TableLayoutPanel centerButtonTLP;
        private System.Windows.Forms.Button addIOBtn;
        private System.Windows.Forms.Button upIOBtn;
        private System.Windows.Forms.Button downIOBtn;
        private System.Windows.Forms.Button deleteIOBtn;
    }
}

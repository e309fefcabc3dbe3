namespace PelmeDor.Common.GSD.Project.GUI
{
    partial class ProjectGSDFileManagerPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectGSDFileManagerPageControl));
            this.cententLB = new System.Windows.Forms.Label();
            this.topLB = new System.Windows.Forms.Label();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.scanBtn = new System.Windows.Forms.Button();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentLBPanel = new System.Windows.Forms.Panel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.listBox = new System.Windows.Forms.ListBox();
            this.contentTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.centerTLP.SuspendLayout();
            this.contentLBPanel.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cententLB
            // 
            resources.ApplyResources(this.cententLB, "cententLB");
            this.cententLB.Name = "cententLB";
            // 
            // topLB
            // 
            resources.ApplyResources(this.topLB, "topLB");
            this.topLB.Name = "topLB";
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.buttonTLP, 0, 3);
            this.contentTLP.Controls.Add(this.centerTLP, 0, 1);
            this.contentTLP.Controls.Add(this.topTLP, 0, 0);
            this.contentTLP.Controls.Add(this.listBox, 0, 2);
            this.contentTLP.Name = "contentTLP";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.cancelBtn, 5, 0);
            this.buttonTLP.Controls.Add(this.deleteBtn, 3, 0);
            this.buttonTLP.Controls.Add(this.scanBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // scanBtn
            // 
            resources.ApplyResources(this.scanBtn, "scanBtn");
            this.scanBtn.Name = "scanBtn";
            this.scanBtn.UseVisualStyleBackColor = true;
            this.scanBtn.Click += new System.EventHandler(this.scanBtn_Click);
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.contentLBPanel, 0, 0);
            this.centerTLP.Name = "centerTLP";
            // 
            // contentLBPanel
            // 
            this.contentLBPanel.Controls.Add(this.cententLB);
            resources.ApplyResources(this.contentLBPanel, "contentLBPanel");
            this.contentLBPanel.Name = "contentLBPanel";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.topPanel, 0, 0);
            this.topTLP.Name = "topTLP";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.topLB);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            // 
            // ProjectGSDFileManagerPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "ProjectGSDFileManagerPageControl";
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.centerTLP.ResumeLayout(false);
            this.contentLBPanel.ResumeLayout(false);
            this.contentLBPanel.PerformLayout();
            this.topTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label topLB;
        private System.Windows.Forms.Label cententLB;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel contentLBPanel;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Button scanBtn;
    }
}

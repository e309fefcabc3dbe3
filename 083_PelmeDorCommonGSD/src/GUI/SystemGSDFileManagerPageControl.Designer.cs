namespace PelmeDor.Common.GSD.GUI
{
    partial class SystemGSDFileManagerPageControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemGSDFileManagerPageControl));
            this.importBtn = new System.Windows.Forms.Button();
            this.pathLB = new System.Windows.Forms.Label();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.sourcePanel = new System.Windows.Forms.Panel();
            this.pathCBX = new System.Windows.Forms.ComboBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.contentTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.sourcePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // importBtn
            // 
            resources.ApplyResources(this.importBtn, "importBtn");
            this.importBtn.Name = "importBtn";
            this.importBtn.UseVisualStyleBackColor = true;
            this.importBtn.Click += new System.EventHandler(this.importBtn_Click);
            // 
            // pathLB
            // 
            resources.ApplyResources(this.pathLB, "pathLB");
            this.pathLB.Name = "pathLB";
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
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
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.buttonTLP, 0, 2);
            this.contentTLP.Controls.Add(this.topTLP, 0, 0);
            this.contentTLP.Controls.Add(this.contentPanel, 0, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.cancelBtn, 5, 0);
            this.buttonTLP.Controls.Add(this.okBtn, 3, 0);
            this.buttonTLP.Controls.Add(this.deleteBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.importBtn, 2, 0);
            this.topTLP.Controls.Add(this.sourcePanel, 0, 0);
            this.topTLP.Controls.Add(this.pathCBX, 1, 0);
            this.topTLP.Name = "topTLP";
            // 
            // sourcePanel
            // 
            this.sourcePanel.Controls.Add(this.pathLB);
            resources.ApplyResources(this.sourcePanel, "sourcePanel");
            this.sourcePanel.Name = "sourcePanel";
            // 
            // pathCBX
            // 
            resources.ApplyResources(this.pathCBX, "pathCBX");
            this.pathCBX.FormattingEnabled = true;
            this.pathCBX.Name = "pathCBX";
            this.pathCBX.SelectedIndexChanged += new System.EventHandler(this.pathCBX_SelectedIndexChanged);
            this.pathCBX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pathCBX_KeyDown);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // SystemGSDFileManagerPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "SystemGSDFileManagerPageControl";
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.sourcePanel.ResumeLayout(false);
            this.sourcePanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label pathLB;
        private System.Windows.Forms.Button importBtn;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel sourcePanel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.ComboBox pathCBX;
    }
}

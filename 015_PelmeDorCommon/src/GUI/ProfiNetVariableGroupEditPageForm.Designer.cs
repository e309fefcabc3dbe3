namespace PelmeDor.Common.GUI
{
    partial class ProfiNetVariableGroupEditPageForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetVariableGroupEditPageForm));
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.contentTLP.Controls.Add(this.topTLP, 0, 0);
            this.contentTLP.Name = "contentTLP";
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
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.contentPanel, 1, 1);
            this.topTLP.Name = "topTLP";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetVariableGroupEditPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "ProfiNetVariableGroupEditPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfiNetVariableGroupEditPageForm_FormClosing);
            this.Load += new System.EventHandler(this.ProfiNetVariableGroupEditPageForm_Load);
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel contentPanel;
    }
}

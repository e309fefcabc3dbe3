namespace PelmeDor.Common.GUI
{
    using System.ComponentModel;
    using Mimevan.Tools.UI.Local;
    using System;
    using System.Windows.Forms;

    partial class ProfiNetSubModuleUpdatePageForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBTn;
        private TableLayoutPanel contentTLP;
        private Panel contentPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSubModuleUpdatePageForm));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBTn = new System.Windows.Forms.Button();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Controls.Add(this.contentTLP, 0, 0);
            this.centerTLP.Name = "centerTLP";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBTn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBTn
            // 
            resources.ApplyResources(this.cancelBTn, "cancelBTn");
            this.cancelBTn.Name = "cancelBTn";
            this.cancelBTn.UseVisualStyleBackColor = true;
            this.cancelBTn.Click += new System.EventHandler(this.cancelBTn_Click);
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ProfiNetSubModuleUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetSubModuleUpdatePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfiNetSubModuleUpdatePageForm_FormClosing);
            this.Load += new System.EventHandler(this.ProfiNetSubModuleUpdatePageForm_Load);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

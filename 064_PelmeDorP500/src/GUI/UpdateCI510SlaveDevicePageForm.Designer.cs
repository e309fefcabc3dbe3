namespace PelmeDor.P500.GUI
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// 修改CI510从机端口设备窗口
    /// </summary>
    public partial class UpdateCI510SlaveDevicePageForm
    {
        private IContainer components = null;
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateCI510SlaveDevicePageForm));
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.conentTLP = new TableLayoutPanel();
            this.markPanel = new Panel();
            this.buttonTLP.SuspendLayout();
            this.conentTLP.SuspendLayout();
            this.SuspendLayout();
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
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // UpdateCI510SlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.conentTLP);
            this.Controls.Add(this.buttonTLP);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateCI510SlaveDevicePageForm";
            this.FormClosing += new FormClosingEventHandler(this.UpdateCI510SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCI510SlaveDevicePageForm_Load);
            this.buttonTLP.ResumeLayout(false);
            this.conentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private TableLayoutPanel conentTLP;
        private Panel markPanel;
    }
}

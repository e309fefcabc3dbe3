namespace PelmeDor.P500.GUI
{
	partial class UpdateFourGETHPageForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateFourGETHPageForm));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
			this.markPanel = new System.Windows.Forms.Panel();
			this.buttonPanel.SuspendLayout();
			this.buttonTLP.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.contentTLP.SuspendLayout();
			this.SuspendLayout();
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
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.contentTLP);
			resources.ApplyResources(this.contentPanel, "contentPanel");
			this.contentPanel.Name = "contentPanel";
			// 
			// contentTLP
			// 
			resources.ApplyResources(this.contentTLP, "contentTLP");
			this.contentTLP.Controls.Add(this.markPanel, 1, 1);
			this.contentTLP.Name = "contentTLP";
			// 
			// markPanel
			// 
			resources.ApplyResources(this.markPanel, "markPanel");
			this.markPanel.Name = "markPanel";
			// 
			// UpdateFourGETHPageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.buttonPanel);
			this.Name = "UpdateFourGETHPageForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateFourGETHPageForm_FormClosing);
			this.Load += new System.EventHandler(this.UpdateFourGETHPageForm_Load);
			this.buttonPanel.ResumeLayout(false);
			this.buttonTLP.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.contentTLP.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		/// <summary>
		/// 操作按钮面板
		/// </summary>
		private System.Windows.Forms.Panel buttonPanel;

		/// <summary>
		/// 按钮表格布局容器
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel buttonTLP;

		/// <summary>
		/// 确定按钮
		/// </summary>
		private System.Windows.Forms.Button okBtn;

		/// <summary>
		/// 取消按钮
		/// </summary>
		private System.Windows.Forms.Button cancelBtn;

		/// <summary>
		/// 内容面板
		/// </summary>
		private System.Windows.Forms.Panel contentPanel;

		/// <summary>
		/// 内容表格布局容器
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel contentTLP;

		/// <summary>
		/// 标记面板
		/// </summary>
		private System.Windows.Forms.Panel markPanel;
	}
}

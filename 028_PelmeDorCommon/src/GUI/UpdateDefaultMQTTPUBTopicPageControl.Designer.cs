namespace PelmeDor.Common.GUI
{
	partial class UpdateDefaultMQTTPUBTopicPageControl
	{
		/// <summary>
		/// 必需的设计器变量
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源
		/// </summary>
		/// <param name="disposing">如果应释放托管资源,为 true;否则为 false</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.qosLB = new System.Windows.Forms.Label();
			this.qosCBB = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// qosLB
			// 
			this.qosLB.AutoSize = true;
			this.qosLB.Location = new System.Drawing.Point(13, 10);
			this.qosLB.Name = "qosLB";
			this.qosLB.Size = new System.Drawing.Size(29, 12);
			this.qosLB.TabIndex = 0;
			this.qosLB.Text = "QoS:";
			// 
			// qosCBB
			// 
			this.qosCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.qosCBB.FormattingEnabled = true;
			this.qosCBB.Location = new System.Drawing.Point(48, 7);
			this.qosCBB.Name = "qosCBB";
			this.qosCBB.Size = new System.Drawing.Size(121, 20);
			this.qosCBB.TabIndex = 1;
			// 
			// UpdateDefaultMQTTPUBTopicPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.qosCBB);
			this.Controls.Add(this.qosLB);
			this.Name = "UpdateDefaultMQTTPUBTopicPageControl";
			this.Size = new System.Drawing.Size(178, 34);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label qosLB;
		private System.Windows.Forms.ComboBox qosCBB;
	}
}

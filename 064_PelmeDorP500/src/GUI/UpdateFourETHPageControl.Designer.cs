namespace PelmeDor.P500.GUI
{
	partial class UpdateFourETHPageControl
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateFourETHPageControl));
			this.timeLB = new System.Windows.Forms.Label();
			this.intvlLB = new System.Windows.Forms.Label();
			this.probesLB = new System.Windows.Forms.Label();
			this.timeTB = new System.Windows.Forms.IntegerBox();
			this.intvlTB = new System.Windows.Forms.IntegerBox();
			this.probesTB = new System.Windows.Forms.IntegerBox();
			this.timeUnitLB = new System.Windows.Forms.Label();
			this.intvlUnitLB = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// timeLB
			// 
			resources.ApplyResources(this.timeLB, "timeLB");
			this.timeLB.Name = "timeLB";
			this.toolTip.SetToolTip(this.timeLB, resources.GetString("timeLB.ToolTip"));
			// 
			// intvlLB
			// 
			resources.ApplyResources(this.intvlLB, "intvlLB");
			this.intvlLB.Name = "intvlLB";
			this.toolTip.SetToolTip(this.intvlLB, resources.GetString("intvlLB.ToolTip"));
			// 
			// probesLB
			// 
			resources.ApplyResources(this.probesLB, "probesLB");
			this.probesLB.Name = "probesLB";
			this.toolTip.SetToolTip(this.probesLB, resources.GetString("probesLB.ToolTip"));
			// 
			// timeTB
			// 
			resources.ApplyResources(this.timeTB, "timeTB");
			this.timeTB.Name = "timeTB";
			// 
			// intvlTB
			// 
			resources.ApplyResources(this.intvlTB, "intvlTB");
			this.intvlTB.Name = "intvlTB";
			// 
			// probesTB
			// 
			resources.ApplyResources(this.probesTB, "probesTB");
			this.probesTB.Name = "probesTB";
			// 
			// timeUnitLB
			// 
			resources.ApplyResources(this.timeUnitLB, "timeUnitLB");
			this.timeUnitLB.Name = "timeUnitLB";
			// 
			// intvlUnitLB
			// 
			resources.ApplyResources(this.intvlUnitLB, "intvlUnitLB");
			this.intvlUnitLB.Name = "intvlUnitLB";
			// 
			// UpdateFourETHPageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.intvlUnitLB);
			this.Controls.Add(this.timeUnitLB);
			this.Controls.Add(this.probesTB);
			this.Controls.Add(this.intvlTB);
			this.Controls.Add(this.timeTB);
			this.Controls.Add(this.probesLB);
			this.Controls.Add(this.intvlLB);
			this.Controls.Add(this.timeLB);
			this.Name = "UpdateFourETHPageControl";
			this.Load += new System.EventHandler(this.UpdateFourETHPageControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label timeLB;
		private System.Windows.Forms.Label intvlLB;
		private System.Windows.Forms.Label probesLB;
		private System.Windows.Forms.IntegerBox timeTB;
		private System.Windows.Forms.IntegerBox intvlTB;
		private System.Windows.Forms.IntegerBox probesTB;
		private System.Windows.Forms.Label timeUnitLB;
		private System.Windows.Forms.Label intvlUnitLB;
		private System.Windows.Forms.ToolTip toolTip;
	}
}

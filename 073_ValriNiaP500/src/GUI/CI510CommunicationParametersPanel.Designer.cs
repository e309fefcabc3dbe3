namespace ValriNia.P500.GUI
{
	partial class CI510CommunicationParametersPanel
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValriNia.P500.GUI.CI510CommunicationParametersPanel));
			this.postionLB = new System.Windows.Forms.Label();
			this.positionCBB = new System.Windows.Forms.ComboBox();
			this.portLB = new System.Windows.Forms.Label();
			this.TCPPortTB = new System.Windows.Forms.IntegerBox();
			this.baudrateLB = new System.Windows.Forms.Label();
			this.baudrateCBB = new System.Windows.Forms.ComboBox();
			this.databitLB = new System.Windows.Forms.Label();
			this.databitCBB = new System.Windows.Forms.ComboBox();
			this.checkbitLB = new System.Windows.Forms.Label();
			this.checkbitCBB = new System.Windows.Forms.ComboBox();
			this.stopbitLB = new System.Windows.Forms.Label();
			this.stopbitCBB = new System.Windows.Forms.ComboBox();
			this.protocolLB = new System.Windows.Forms.Label();
			this.protocolCBB = new System.Windows.Forms.ComboBox();
			this.delayTimeLB = new System.Windows.Forms.Label();
			this.delayTimeTB = new System.Windows.Forms.IntegerBox();
			this.tcptimeoutLB = new System.Windows.Forms.Label();
			this.TB_TCPTimeout = new System.Windows.Forms.IntegerBox();
			this.comPortLB = new System.Windows.Forms.Label();
			this.comPortCBB = new System.Windows.Forms.ComboBox();
			this.tcptimeoutUnitLB = new System.Windows.Forms.Label();
			this.delayTimeUnitLB = new System.Windows.Forms.Label();
			this.comtimeoutUnitLB = new System.Windows.Forms.Label();
			this.LBL_COMTimeout = new System.Windows.Forms.Label();
			this.TB_COMTimeout = new System.Windows.Forms.IntegerBox();
			this.GB_TCP = new System.Windows.Forms.GroupBox();
			this.GB_COM = new System.Windows.Forms.GroupBox();
			this.GB_TCP.SuspendLayout();
			this.GB_COM.SuspendLayout();
			this.SuspendLayout();
			// 
			// postionLB
			// 
			resources.ApplyResources(this.postionLB, "postionLB");
			this.postionLB.Name = "postionLB";
			// 
			// positionCBB
			// 
			resources.ApplyResources(this.positionCBB, "positionCBB");
			this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.positionCBB.FormattingEnabled = true;
			this.positionCBB.Name = "positionCBB";
			// 
			// portLB
			// 
			resources.ApplyResources(this.portLB, "portLB");
			this.portLB.Name = "portLB";
			// 
			// TCPPortTB
			// 
			resources.ApplyResources(this.TCPPortTB, "TCPPortTB");
			this.TCPPortTB.Name = "TCPPortTB";
			// 
			// baudrateLB
			// 
			resources.ApplyResources(this.baudrateLB, "baudrateLB");
			this.baudrateLB.Name = "baudrateLB";
			// 
			// baudrateCBB
			// 
			resources.ApplyResources(this.baudrateCBB, "baudrateCBB");
			this.baudrateCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.baudrateCBB.FormattingEnabled = true;
			this.baudrateCBB.Name = "baudrateCBB";
			// 
			// databitLB
			// 
			resources.ApplyResources(this.databitLB, "databitLB");
			this.databitLB.Name = "databitLB";
			// 
			// databitCBB
			// 
			resources.ApplyResources(this.databitCBB, "databitCBB");
			this.databitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.databitCBB.FormattingEnabled = true;
			this.databitCBB.Name = "databitCBB";
			// 
			// checkbitLB
			// 
			resources.ApplyResources(this.checkbitLB, "checkbitLB");
			this.checkbitLB.Name = "checkbitLB";
			// 
			// checkbitCBB
			// 
			resources.ApplyResources(this.checkbitCBB, "checkbitCBB");
			this.checkbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.checkbitCBB.FormattingEnabled = true;
			this.checkbitCBB.Name = "checkbitCBB";
			// 
			// stopbitLB
			// 
			resources.ApplyResources(this.stopbitLB, "stopbitLB");
			this.stopbitLB.Name = "stopbitLB";
			// 
			// stopbitCBB
			// 
			resources.ApplyResources(this.stopbitCBB, "stopbitCBB");
			this.stopbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.stopbitCBB.FormattingEnabled = true;
			this.stopbitCBB.Name = "stopbitCBB";
			// 
			// protocolLB
			// 
			resources.ApplyResources(this.protocolLB, "protocolLB");
			this.protocolLB.Name = "protocolLB";
			// 
			// protocolCBB
			// 
			resources.ApplyResources(this.protocolCBB, "protocolCBB");
			this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.protocolCBB.FormattingEnabled = true;
			this.protocolCBB.Name = "protocolCBB";
			this.protocolCBB.SelectedIndexChanged += new System.EventHandler(this.protocolCBB_SelectedIndexChanged);
			// 
			// delayTimeLB
			// 
			resources.ApplyResources(this.delayTimeLB, "delayTimeLB");
			this.delayTimeLB.Name = "delayTimeLB";
			// 
			// delayTimeTB
			// 
			resources.ApplyResources(this.delayTimeTB, "delayTimeTB");
			this.delayTimeTB.Name = "delayTimeTB";
			// 
			// tcptimeoutLB
			// 
			resources.ApplyResources(this.tcptimeoutLB, "tcptimeoutLB");
			this.tcptimeoutLB.Name = "tcptimeoutLB";
			// 
			// TB_TCPTimeout
			// 
			resources.ApplyResources(this.TB_TCPTimeout, "TB_TCPTimeout");
			this.TB_TCPTimeout.Name = "TB_TCPTimeout";
			// 
			// comPortLB
			// 
			resources.ApplyResources(this.comPortLB, "comPortLB");
			this.comPortLB.Name = "comPortLB";
			// 
			// comPortCBB
			// 
			resources.ApplyResources(this.comPortCBB, "comPortCBB");
			this.comPortCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comPortCBB.FormattingEnabled = true;
			this.comPortCBB.Name = "comPortCBB";
			this.comPortCBB.SelectedIndexChanged += new System.EventHandler(this.comPortCBB_SelectedIndexChanged);
			// 
			// tcptimeoutUnitLB
			// 
			resources.ApplyResources(this.tcptimeoutUnitLB, "tcptimeoutUnitLB");
			this.tcptimeoutUnitLB.Name = "tcptimeoutUnitLB";
			// 
			// delayTimeUnitLB
			// 
			resources.ApplyResources(this.delayTimeUnitLB, "delayTimeUnitLB");
			this.delayTimeUnitLB.Name = "delayTimeUnitLB";
			// 
			// comtimeoutUnitLB
			// 
			resources.ApplyResources(this.comtimeoutUnitLB, "comtimeoutUnitLB");
			this.comtimeoutUnitLB.Name = "comtimeoutUnitLB";
			// 
			// LBL_COMTimeout
			// 
			resources.ApplyResources(this.LBL_COMTimeout, "LBL_COMTimeout");
			this.LBL_COMTimeout.Name = "LBL_COMTimeout";
			// 
			// TB_COMTimeout
			// 
			resources.ApplyResources(this.TB_COMTimeout, "TB_COMTimeout");
			this.TB_COMTimeout.Name = "TB_COMTimeout";
			// 
			// GB_TCP
			// 
			resources.ApplyResources(this.GB_TCP, "GB_TCP");
			this.GB_TCP.Controls.Add(this.TCPPortTB);
			this.GB_TCP.Controls.Add(this.TB_TCPTimeout);
			this.GB_TCP.Controls.Add(this.tcptimeoutLB);
			this.GB_TCP.Controls.Add(this.portLB);
			this.GB_TCP.Controls.Add(this.tcptimeoutUnitLB);
			this.GB_TCP.Name = "GB_TCP";
			this.GB_TCP.TabStop = false;
			// 
			// GB_COM
			// 
			resources.ApplyResources(this.GB_COM, "GB_COM");
			this.GB_COM.Controls.Add(this.baudrateCBB);
			this.GB_COM.Controls.Add(this.delayTimeTB);
			this.GB_COM.Controls.Add(this.comtimeoutUnitLB);
			this.GB_COM.Controls.Add(this.delayTimeLB);
			this.GB_COM.Controls.Add(this.LBL_COMTimeout);
			this.GB_COM.Controls.Add(this.stopbitCBB);
			this.GB_COM.Controls.Add(this.TB_COMTimeout);
			this.GB_COM.Controls.Add(this.stopbitLB);
			this.GB_COM.Controls.Add(this.delayTimeUnitLB);
			this.GB_COM.Controls.Add(this.checkbitCBB);
			this.GB_COM.Controls.Add(this.comPortCBB);
			this.GB_COM.Controls.Add(this.checkbitLB);
			this.GB_COM.Controls.Add(this.comPortLB);
			this.GB_COM.Controls.Add(this.databitCBB);
			this.GB_COM.Controls.Add(this.databitLB);
			this.GB_COM.Controls.Add(this.baudrateLB);
			this.GB_COM.Name = "GB_COM";
			this.GB_COM.TabStop = false;
			// 
			// CI510CommunicationParametersPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.GB_COM);
			this.Controls.Add(this.GB_TCP);
			this.Controls.Add(this.postionLB);
			this.Controls.Add(this.positionCBB);
			this.Controls.Add(this.protocolLB);
			this.Controls.Add(this.protocolCBB);
			this.Name = "CI510CommunicationParametersPanel";
			this.GB_TCP.ResumeLayout(false);
			this.GB_TCP.PerformLayout();
			this.GB_COM.ResumeLayout(false);
			this.GB_COM.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label postionLB;
		private System.Windows.Forms.ComboBox positionCBB;
		private System.Windows.Forms.Label portLB;
		private System.Windows.Forms.IntegerBox TCPPortTB;
		private System.Windows.Forms.Label baudrateLB;
		private System.Windows.Forms.ComboBox baudrateCBB;
		private System.Windows.Forms.Label databitLB;
		private System.Windows.Forms.ComboBox databitCBB;
		private System.Windows.Forms.Label checkbitLB;
		private System.Windows.Forms.ComboBox checkbitCBB;
		private System.Windows.Forms.Label stopbitLB;
		private System.Windows.Forms.ComboBox stopbitCBB;
		private System.Windows.Forms.Label protocolLB;
		private System.Windows.Forms.ComboBox protocolCBB;
		private System.Windows.Forms.Label delayTimeLB;
		private System.Windows.Forms.IntegerBox delayTimeTB;
		private System.Windows.Forms.Label tcptimeoutLB;
		private System.Windows.Forms.IntegerBox TB_TCPTimeout;
		private System.Windows.Forms.Label comPortLB;
		private System.Windows.Forms.ComboBox comPortCBB;
		private System.Windows.Forms.Label tcptimeoutUnitLB;
		private System.Windows.Forms.Label delayTimeUnitLB;
		private System.Windows.Forms.Label comtimeoutUnitLB;
		private System.Windows.Forms.Label LBL_COMTimeout;
		private System.Windows.Forms.IntegerBox TB_COMTimeout;
		private System.Windows.Forms.GroupBox GB_TCP;
		private System.Windows.Forms.GroupBox GB_COM;
	}
}

namespace PelmeDor.P500.GUI
{
    partial class CI510SlaveDevicePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI510SlaveDevicePageControl));
            this.ipAddressControl2 = new IPAddressControlLib.IPAddressControl();
            this.cbx_stopBit = new System.Windows.Forms.ComboBox();
            this.cbx_checkBit = new System.Windows.Forms.ComboBox();
            this.cbx_dataBit = new System.Windows.Forms.ComboBox();
            this.cbx_COMPort = new System.Windows.Forms.ComboBox();
            this.cbx_baudRate = new System.Windows.Forms.ComboBox();
            this.cbx_protocol = new System.Windows.Forms.ComboBox();
            this.cbx_slaveId = new System.Windows.Forms.ComboBox();
            this.ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
            this.tbx_port = new System.Windows.Forms.TextBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.rateUnitLB = new System.Windows.Forms.Label();
            this.intervalTB = new System.Windows.Forms.IntegerBox();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.protocolLB = new System.Windows.Forms.Label();
            this.rateLB = new System.Windows.Forms.Label();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.lbl_IP1 = new System.Windows.Forms.Label();
            this.lbl_port = new System.Windows.Forms.Label();
            this.lbl_slaveId = new System.Windows.Forms.Label();
            this.lbl_COM = new System.Windows.Forms.Label();
            this.lbl_baudrate = new System.Windows.Forms.Label();
            this.lbl_checkbit = new System.Windows.Forms.Label();
            this.lbl_databit = new System.Windows.Forms.Label();
            this.lbl_stopbit = new System.Windows.Forms.Label();
            this.lbl_IP2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ipAddressControl2
            // 
            resources.ApplyResources(this.ipAddressControl2, "ipAddressControl2");
            this.ipAddressControl2.AllowInternalTab = false;
            this.ipAddressControl2.AutoHeight = true;
            this.ipAddressControl2.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControl2.Name = "ipAddressControl2";
            this.ipAddressControl2.ReadOnly = false;
            // 
            // cbx_stopBit
            // 
            resources.ApplyResources(this.cbx_stopBit, "cbx_stopBit");
            this.cbx_stopBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_stopBit.FormattingEnabled = true;
            this.cbx_stopBit.Name = "cbx_stopBit";
            // 
            // cbx_checkBit
            // 
            resources.ApplyResources(this.cbx_checkBit, "cbx_checkBit");
            this.cbx_checkBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_checkBit.FormattingEnabled = true;
            this.cbx_checkBit.Name = "cbx_checkBit";
            // 
            // cbx_dataBit
            // 
            resources.ApplyResources(this.cbx_dataBit, "cbx_dataBit");
            this.cbx_dataBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_dataBit.FormattingEnabled = true;
            this.cbx_dataBit.Name = "cbx_dataBit";
            // 
            // cbx_COMPort
            // 
            resources.ApplyResources(this.cbx_COMPort, "cbx_COMPort");
            this.cbx_COMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_COMPort.FormattingEnabled = true;
            this.cbx_COMPort.Name = "cbx_COMPort";
            // 
            // cbx_baudRate
            // 
            resources.ApplyResources(this.cbx_baudRate, "cbx_baudRate");
            this.cbx_baudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_baudRate.FormattingEnabled = true;
            this.cbx_baudRate.Name = "cbx_baudRate";
            // 
            // cbx_protocol
            // 
            resources.ApplyResources(this.cbx_protocol, "cbx_protocol");
            this.cbx_protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_protocol.FormattingEnabled = true;
            this.cbx_protocol.Name = "cbx_protocol";
            this.cbx_protocol.SelectedIndexChanged += new System.EventHandler(this.cbx_protocol_SelectedIndexChanged);
            // 
            // cbx_slaveId
            // 
            resources.ApplyResources(this.cbx_slaveId, "cbx_slaveId");
            this.cbx_slaveId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_slaveId.FormattingEnabled = true;
            this.cbx_slaveId.Name = "cbx_slaveId";
            this.cbx_slaveId.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
            // 
            // ipAddressControl1
            // 
            resources.ApplyResources(this.ipAddressControl1, "ipAddressControl1");
            this.ipAddressControl1.AllowInternalTab = false;
            this.ipAddressControl1.AutoHeight = true;
            this.ipAddressControl1.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControl1.Name = "ipAddressControl1";
            this.ipAddressControl1.ReadOnly = false;
            // 
            // tbx_port
            // 
            resources.ApplyResources(this.tbx_port, "tbx_port");
            this.tbx_port.Name = "tbx_port";
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            // 
            // rateUnitLB
            // 
            resources.ApplyResources(this.rateUnitLB, "rateUnitLB");
            this.rateUnitLB.Name = "rateUnitLB";
            // 
            // intervalTB
            // 
            resources.ApplyResources(this.intervalTB, "intervalTB");
            this.intervalTB.Name = "intervalTB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // protocolLB
            // 
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            // 
            // rateLB
            // 
            resources.ApplyResources(this.rateLB, "rateLB");
            this.rateLB.Name = "rateLB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // lbl_IP1
            // 
            resources.ApplyResources(this.lbl_IP1, "lbl_IP1");
            this.lbl_IP1.Name = "lbl_IP1";
            // 
            // lbl_port
            // 
            resources.ApplyResources(this.lbl_port, "lbl_port");
            this.lbl_port.Name = "lbl_port";
            // 
            // lbl_slaveId
            // 
            resources.ApplyResources(this.lbl_slaveId, "lbl_slaveId");
            this.lbl_slaveId.Name = "lbl_slaveId";
            // 
            // lbl_COM
            // 
            resources.ApplyResources(this.lbl_COM, "lbl_COM");
            this.lbl_COM.Name = "lbl_COM";
            // 
            // lbl_baudrate
            // 
            resources.ApplyResources(this.lbl_baudrate, "lbl_baudrate");
            this.lbl_baudrate.Name = "lbl_baudrate";
            // 
            // lbl_checkbit
            // 
            resources.ApplyResources(this.lbl_checkbit, "lbl_checkbit");
            this.lbl_checkbit.Name = "lbl_checkbit";
            // 
            // lbl_databit
            // 
            resources.ApplyResources(this.lbl_databit, "lbl_databit");
            this.lbl_databit.Name = "lbl_databit";
            // 
            // lbl_stopbit
            // 
            resources.ApplyResources(this.lbl_stopbit, "lbl_stopbit");
            this.lbl_stopbit.Name = "lbl_stopbit";
            // 
            // lbl_IP2
            // 
            resources.ApplyResources(this.lbl_IP2, "lbl_IP2");
            this.lbl_IP2.Name = "lbl_IP2";
            // 
            // CI510SlaveDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ipAddressControl2);
            this.Controls.Add(this.lbl_IP2);
            this.Controls.Add(this.cbx_stopBit);
            this.Controls.Add(this.lbl_stopbit);
            this.Controls.Add(this.cbx_checkBit);
            this.Controls.Add(this.cbx_dataBit);
            this.Controls.Add(this.lbl_databit);
            this.Controls.Add(this.lbl_checkbit);
            this.Controls.Add(this.cbx_COMPort);
            this.Controls.Add(this.cbx_baudRate);
            this.Controls.Add(this.lbl_baudrate);
            this.Controls.Add(this.lbl_COM);
            this.Controls.Add(this.cbx_protocol);
            this.Controls.Add(this.cbx_slaveId);
            this.Controls.Add(this.lbl_slaveId);
            this.Controls.Add(this.ipAddressControl1);
            this.Controls.Add(this.tbx_port);
            this.Controls.Add(this.lbl_port);
            this.Controls.Add(this.lbl_IP1);
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.rateUnitLB);
            this.Controls.Add(this.intervalTB);
            this.Controls.Add(this.rateLB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.deviceNameLB);
            this.Name = "CI510SlaveDevicePageControl";
            this.Load += new System.EventHandler(this.CI510SlaveDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IPAddressControlLib.IPAddressControl ipAddressControl2;
        private System.Windows.Forms.ComboBox cbx_stopBit;
        private System.Windows.Forms.ComboBox cbx_checkBit;
        private System.Windows.Forms.ComboBox cbx_dataBit;
        private System.Windows.Forms.ComboBox cbx_COMPort;
        private System.Windows.Forms.ComboBox cbx_baudRate;
        private System.Windows.Forms.ComboBox cbx_protocol;
        private System.Windows.Forms.ComboBox cbx_slaveId;
        private IPAddressControlLib.IPAddressControl ipAddressControl1;
        private System.Windows.Forms.TextBox tbx_port;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label rateUnitLB;
        private System.Windows.Forms.IntegerBox intervalTB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.Label rateLB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label lbl_IP1;
        private System.Windows.Forms.Label lbl_port;
        private System.Windows.Forms.Label lbl_slaveId;
        private System.Windows.Forms.Label lbl_COM;
        private System.Windows.Forms.Label lbl_baudrate;
        private System.Windows.Forms.Label lbl_checkbit;
        private System.Windows.Forms.Label lbl_databit;
        private System.Windows.Forms.Label lbl_stopbit;
        private System.Windows.Forms.Label lbl_IP2;
    }
}

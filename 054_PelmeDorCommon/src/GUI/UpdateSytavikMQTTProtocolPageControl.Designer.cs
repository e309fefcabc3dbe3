namespace PelmeDor.Common.GUI
{
    partial class UpdateSytavikMQTTProtocolPageControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSytavikMQTTProtocolPageControl));
            this.protocolGB1 = new System.Windows.Forms.GroupBox();
            this.autoGetAddrCB = new System.Windows.Forms.CheckBox();
            this.deviceIdTB = new System.Windows.Forms.TextBox();
            this.deviceIdLB = new System.Windows.Forms.Label();
            this.portTB = new System.Windows.Forms.IntegerBox();
            this.portLB = new System.Windows.Forms.Label();
            this.ipAddressTB = new System.Windows.Forms.TextBox();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.protocolGB2 = new System.Windows.Forms.GroupBox();
            this.versionCBB = new System.Windows.Forms.ComboBox();
            this.versionLB = new System.Windows.Forms.Label();
            this.inflightTB = new System.Windows.Forms.TextBox();
            this.inflightLB = new System.Windows.Forms.Label();
            this.reconnectCB = new System.Windows.Forms.CheckBox();
            this.clearSessionCB = new System.Windows.Forms.CheckBox();
            this.keepAliveTB = new System.Windows.Forms.IntegerBox();
            this.keepAliveLB = new System.Windows.Forms.Label();
            this.keepAliveUnitLB = new System.Windows.Forms.Label();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.protocolGB3 = new System.Windows.Forms.GroupBox();
            this.passwordBtn = new System.Windows.Forms.Button();
            this.passwordTB = new System.Windows.Forms.TextBox();
            this.passwordLB = new System.Windows.Forms.Label();
            this.userNameTB = new System.Windows.Forms.TextBox();
            this.userNameLB = new System.Windows.Forms.Label();
            this.loginCB = new System.Windows.Forms.CheckBox();
            this.protocolGB4 = new System.Windows.Forms.GroupBox();
            this.mutAuthCB = new System.Windows.Forms.CheckBox();
            this.keyTB = new System.Windows.Forms.TextBox();
            this.keyLB = new System.Windows.Forms.Label();
            this.certTB = new System.Windows.Forms.TextBox();
            this.certLB = new System.Windows.Forms.Label();
            this.keyUpBtn = new System.Windows.Forms.Button();
            this.certUpBtn = new System.Windows.Forms.Button();
            this.caUpBtn = new System.Windows.Forms.Button();
            this.caTB = new System.Windows.Forms.TextBox();
            this.caLB = new System.Windows.Forms.Label();
            this.protocolCBB = new System.Windows.Forms.ComboBox();
            this.protocolLB = new System.Windows.Forms.Label();
            this.sslCB = new System.Windows.Forms.CheckBox();
            this.openCAFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openCertFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openKeyFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.protocolGB1.SuspendLayout();
            this.protocolGB2.SuspendLayout();
            this.protocolGB3.SuspendLayout();
            this.protocolGB4.SuspendLayout();
            this.SuspendLayout();
            // 
            // protocolGB1
            // 
            resources.ApplyResources(this.protocolGB1, "protocolGB1");
            this.protocolGB1.Controls.Add(this.autoGetAddrCB);
            this.protocolGB1.Controls.Add(this.deviceIdTB);
            this.protocolGB1.Controls.Add(this.deviceIdLB);
            this.protocolGB1.Controls.Add(this.portTB);
            this.protocolGB1.Controls.Add(this.portLB);
            this.protocolGB1.Controls.Add(this.ipAddressTB);
            this.protocolGB1.Controls.Add(this.ipAddressLB);
            this.protocolGB1.Name = "protocolGB1";
            this.protocolGB1.TabStop = false;
            // 
            // autoGetAddrCB
            // 
            resources.ApplyResources(this.autoGetAddrCB, "autoGetAddrCB");
            this.autoGetAddrCB.Name = "autoGetAddrCB";
            this.autoGetAddrCB.UseVisualStyleBackColor = true;
            // 
            // deviceIdTB
            // 
            resources.ApplyResources(this.deviceIdTB, "deviceIdTB");
            this.deviceIdTB.Name = "deviceIdTB";
            // 
            // deviceIdLB
            // 
            resources.ApplyResources(this.deviceIdLB, "deviceIdLB");
            this.deviceIdLB.Name = "deviceIdLB";
            // 
            // portTB
            // 
            resources.ApplyResources(this.portTB, "portTB");
            this.portTB.Name = "portTB";
            // 
            // portLB
            // 
            resources.ApplyResources(this.portLB, "portLB");
            this.portLB.Name = "portLB";
            // 
            // ipAddressTB
            // 
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // protocolGB2
            // 
            resources.ApplyResources(this.protocolGB2, "protocolGB2");
            this.protocolGB2.Controls.Add(this.versionCBB);
            this.protocolGB2.Controls.Add(this.versionLB);
            this.protocolGB2.Controls.Add(this.inflightTB);
            this.protocolGB2.Controls.Add(this.inflightLB);
            this.protocolGB2.Controls.Add(this.reconnectCB);
            this.protocolGB2.Controls.Add(this.clearSessionCB);
            this.protocolGB2.Controls.Add(this.keepAliveTB);
            this.protocolGB2.Controls.Add(this.keepAliveLB);
            this.protocolGB2.Controls.Add(this.keepAliveUnitLB);
            this.protocolGB2.Controls.Add(this.timeoutUnitLB);
            this.protocolGB2.Controls.Add(this.timeoutTB);
            this.protocolGB2.Controls.Add(this.timeoutLB);
            this.protocolGB2.Name = "protocolGB2";
            this.protocolGB2.TabStop = false;
            // 
            // versionCBB
            // 
            resources.ApplyResources(this.versionCBB, "versionCBB");
            this.versionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.versionCBB.FormattingEnabled = true;
            this.versionCBB.Name = "versionCBB";
            // 
            // versionLB
            // 
            resources.ApplyResources(this.versionLB, "versionLB");
            this.versionLB.Name = "versionLB";
            // 
            // inflightTB
            // 
            resources.ApplyResources(this.inflightTB, "inflightTB");
            this.inflightTB.Name = "inflightTB";
            // 
            // inflightLB
            // 
            resources.ApplyResources(this.inflightLB, "inflightLB");
            this.inflightLB.Name = "inflightLB";
            // 
            // reconnectCB
            // 
            resources.ApplyResources(this.reconnectCB, "reconnectCB");
            this.reconnectCB.Name = "reconnectCB";
            this.reconnectCB.UseVisualStyleBackColor = true;
            // 
            // clearSessionCB
            // 
            resources.ApplyResources(this.clearSessionCB, "clearSessionCB");
            this.clearSessionCB.Name = "clearSessionCB";
            this.clearSessionCB.UseVisualStyleBackColor = true;
            // 
            // keepAliveTB
            // 
            resources.ApplyResources(this.keepAliveTB, "keepAliveTB");
            this.keepAliveTB.Name = "keepAliveTB";
            // 
            // keepAliveLB
            // 
            resources.ApplyResources(this.keepAliveLB, "keepAliveLB");
            this.keepAliveLB.Name = "keepAliveLB";
            // 
            // keepAliveUnitLB
            // 
            resources.ApplyResources(this.keepAliveUnitLB, "keepAliveUnitLB");
            this.keepAliveUnitLB.Name = "keepAliveUnitLB";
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
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // protocolGB3
            // 
            resources.ApplyResources(this.protocolGB3, "protocolGB3");
            this.protocolGB3.Controls.Add(this.passwordBtn);
            this.protocolGB3.Controls.Add(this.passwordTB);
            this.protocolGB3.Controls.Add(this.passwordLB);
            this.protocolGB3.Controls.Add(this.userNameTB);
            this.protocolGB3.Controls.Add(this.userNameLB);
            this.protocolGB3.Controls.Add(this.loginCB);
            this.protocolGB3.Name = "protocolGB3";
            this.protocolGB3.TabStop = false;
            // 
            // passwordBtn
            // 
            resources.ApplyResources(this.passwordBtn, "passwordBtn");
            this.passwordBtn.Name = "passwordBtn";
            this.passwordBtn.UseVisualStyleBackColor = true;
            this.passwordBtn.Click += new System.EventHandler(this.passwordBtn_Click);
            // 
            // passwordTB
            // 
            resources.ApplyResources(this.passwordTB, "passwordTB");
            this.passwordTB.Name = "passwordTB";
            // 
            // passwordLB
            // 
            resources.ApplyResources(this.passwordLB, "passwordLB");
            this.passwordLB.Name = "passwordLB";
            // 
            // userNameTB
            // 
            resources.ApplyResources(this.userNameTB, "userNameTB");
            this.userNameTB.Name = "userNameTB";
            // 
            // userNameLB
            // 
            resources.ApplyResources(this.userNameLB, "userNameLB");
            this.userNameLB.Name = "userNameLB";
            // 
            // loginCB
            // 
            resources.ApplyResources(this.loginCB, "loginCB");
            this.loginCB.Name = "loginCB";
            this.loginCB.UseVisualStyleBackColor = true;
            // 
            // protocolGB4
            // 
            resources.ApplyResources(this.protocolGB4, "protocolGB4");
            this.protocolGB4.Controls.Add(this.mutAuthCB);
            this.protocolGB4.Controls.Add(this.keyTB);
            this.protocolGB4.Controls.Add(this.keyLB);
            this.protocolGB4.Controls.Add(this.certTB);
            this.protocolGB4.Controls.Add(this.certLB);
            this.protocolGB4.Controls.Add(this.keyUpBtn);
            this.protocolGB4.Controls.Add(this.certUpBtn);
            this.protocolGB4.Controls.Add(this.caUpBtn);
            this.protocolGB4.Controls.Add(this.caTB);
            this.protocolGB4.Controls.Add(this.caLB);
            this.protocolGB4.Controls.Add(this.protocolCBB);
            this.protocolGB4.Controls.Add(this.protocolLB);
            this.protocolGB4.Controls.Add(this.sslCB);
            this.protocolGB4.Name = "protocolGB4";
            this.protocolGB4.TabStop = false;
            // 
            // mutAuthCB
            // 
            resources.ApplyResources(this.mutAuthCB, "mutAuthCB");
            this.mutAuthCB.Name = "mutAuthCB";
            this.mutAuthCB.UseVisualStyleBackColor = true;
            // 
            // keyTB
            // 
            resources.ApplyResources(this.keyTB, "keyTB");
            this.keyTB.Name = "keyTB";
            // 
            // keyLB
            // 
            resources.ApplyResources(this.keyLB, "keyLB");
            this.keyLB.Name = "keyLB";
            // 
            // certTB
            // 
            resources.ApplyResources(this.certTB, "certTB");
            this.certTB.Name = "certTB";
            // 
            // certLB
            // 
            resources.ApplyResources(this.certLB, "certLB");
            this.certLB.Name = "certLB";
            // 
            // keyUpBtn
            // 
            resources.ApplyResources(this.keyUpBtn, "keyUpBtn");
            this.keyUpBtn.Name = "keyUpBtn";
            this.keyUpBtn.UseVisualStyleBackColor = true;
            this.keyUpBtn.Click += new System.EventHandler(this.keyUpBtn_Click);
            // 
            // certUpBtn
            // 
            resources.ApplyResources(this.certUpBtn, "certUpBtn");
            this.certUpBtn.Name = "certUpBtn";
            this.certUpBtn.UseVisualStyleBackColor = true;
            this.certUpBtn.Click += new System.EventHandler(this.certUpBtn_Click);
            // 
            // caUpBtn
            // 
            resources.ApplyResources(this.caUpBtn, "caUpBtn");
            this.caUpBtn.Name = "caUpBtn";
            this.caUpBtn.UseVisualStyleBackColor = true;
            this.caUpBtn.Click += new System.EventHandler(this.caUpBtn_Click);
            // 
            // caTB
            // 
            resources.ApplyResources(this.caTB, "caTB");
            this.caTB.Name = "caTB";
            // 
            // caLB
            // 
            resources.ApplyResources(this.caLB, "caLB");
            this.caLB.Name = "caLB";
            // 
            // protocolCBB
            // 
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            this.protocolCBB.Name = "protocolCBB";
            // 
            // protocolLB
            // 
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            // 
            // sslCB
            // 
            resources.ApplyResources(this.sslCB, "sslCB");
            this.sslCB.Name = "sslCB";
            this.sslCB.UseVisualStyleBackColor = true;
            // 
            // openCAFileDialog
            // 
            resources.ApplyResources(this.openCAFileDialog, "openCAFileDialog");
            // 
            // openCertFileDialog
            // 
            resources.ApplyResources(this.openCertFileDialog, "openCertFileDialog");
            // 
            // openKeyFileDialog
            // 
            resources.ApplyResources(this.openKeyFileDialog, "openKeyFileDialog");
            // 
            // UpdateSytavikMQTTProtocolPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.protocolGB4);
            this.Controls.Add(this.protocolGB3);
            this.Controls.Add(this.protocolGB2);
            this.Controls.Add(this.protocolGB1);
            this.Name = "UpdateSytavikMQTTProtocolPageControl";
            this.Load += new System.EventHandler(this.UpdateSytavikMQTTProtocolPageControl_Load);
            this.protocolGB1.ResumeLayout(false);
            this.protocolGB1.PerformLayout();
            this.protocolGB2.ResumeLayout(false);
            this.protocolGB2.PerformLayout();
            this.protocolGB3.ResumeLayout(false);
            this.protocolGB3.PerformLayout();
            this.protocolGB4.ResumeLayout(false);
            this.protocolGB4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox protocolGB1;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.TextBox ipAddressTB;
        private System.Windows.Forms.Label portLB;
        private System.Windows.Forms.IntegerBox portTB;
        private System.Windows.Forms.Label deviceIdLB;
        private System.Windows.Forms.TextBox deviceIdTB;
        private System.Windows.Forms.GroupBox protocolGB2;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.Label keepAliveLB;
        private System.Windows.Forms.Label keepAliveUnitLB;
        private System.Windows.Forms.CheckBox clearSessionCB;
        private System.Windows.Forms.CheckBox reconnectCB;
        private System.Windows.Forms.Label inflightLB;
        private System.Windows.Forms.TextBox inflightTB;
        private System.Windows.Forms.Label versionLB;
        private System.Windows.Forms.ComboBox versionCBB;
        private System.Windows.Forms.GroupBox protocolGB3;
        private System.Windows.Forms.CheckBox loginCB;
        private System.Windows.Forms.Label userNameLB;
        private System.Windows.Forms.TextBox userNameTB;
        private System.Windows.Forms.Label passwordLB;
        private System.Windows.Forms.TextBox passwordTB;
        private System.Windows.Forms.Button passwordBtn;
        private System.Windows.Forms.GroupBox protocolGB4;
        private System.Windows.Forms.CheckBox sslCB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.ComboBox protocolCBB;
        private System.Windows.Forms.Label caLB;
        private System.Windows.Forms.TextBox caTB;
        private System.Windows.Forms.Button caUpBtn;
        private System.Windows.Forms.Label certLB;
        private System.Windows.Forms.TextBox certTB;
        private System.Windows.Forms.Button certUpBtn;
        private System.Windows.Forms.Label keyLB;
        private System.Windows.Forms.TextBox keyTB;
        private System.Windows.Forms.Button keyUpBtn;
        private System.Windows.Forms.OpenFileDialog openCAFileDialog;
        private System.Windows.Forms.OpenFileDialog openCertFileDialog;
        private System.Windows.Forms.OpenFileDialog openKeyFileDialog;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.IntegerBox keepAliveTB;
        private System.Windows.Forms.CheckBox mutAuthCB;
        private System.Windows.Forms.CheckBox autoGetAddrCB;
    }
}

namespace PelmeDor.Common.GUI {
    partial class UpdateAliyunMQTTProtocolPageControl {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateAliyunMQTTProtocolPageControl));
            this.keepAliveLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB = new System.Windows.Forms.GroupBox();
            this.maxUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.minUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.connectionProtocolGB = new System.Windows.Forms.GroupBox();
            this.geolocationCB = new System.Windows.Forms.CheckBox();
            this.deviceSecretTB = new System.Windows.Forms.TextBox();
            this.deviceSecretLB = new System.Windows.Forms.Label();
            this.productKeyTB = new System.Windows.Forms.TextBox();
            this.productKeyLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.keepAliveTB = new System.Windows.Forms.IntegerBox();
            this.keepAliveUnitLB = new System.Windows.Forms.Label();
            this.saveDataTiemoutGB = new System.Windows.Forms.GroupBox();
            this.maxSaveDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.minSaveDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.minSaveDataTimeoutLB = new System.Windows.Forms.Label();
            this.maxSaveDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.maxSaveDataTimeoutLB = new System.Windows.Forms.Label();
            this.minSaveDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB.SuspendLayout();
            this.connectionProtocolGB.SuspendLayout();
            this.saveDataTiemoutGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // keepAliveLB
            // 
            resources.ApplyResources(this.keepAliveLB, "keepAliveLB");
            this.keepAliveLB.Name = "keepAliveLB";
            // 
            // minUpDataTimeoutLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutLB, "minUpDataTimeoutLB");
            this.minUpDataTimeoutLB.Name = "minUpDataTimeoutLB";
            // 
            // maxUpDataTimeoutLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutLB, "maxUpDataTimeoutLB");
            this.maxUpDataTimeoutLB.Name = "maxUpDataTimeoutLB";
            // 
            // minUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutUnitLB, "minUpDataTimeoutUnitLB");
            this.minUpDataTimeoutUnitLB.Name = "minUpDataTimeoutUnitLB";
            // 
            // maxUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutUnitLB, "maxUpDataTimeoutUnitLB");
            this.maxUpDataTimeoutUnitLB.Name = "maxUpDataTimeoutUnitLB";
            // 
            // upDataTimeoutGB
            // 
            resources.ApplyResources(this.upDataTimeoutGB, "upDataTimeoutGB");
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Name = "upDataTimeoutGB";
            this.upDataTimeoutGB.TabStop = false;
            // 
            // maxUpDataTimeoutTB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutTB, "maxUpDataTimeoutTB");
            this.maxUpDataTimeoutTB.Name = "maxUpDataTimeoutTB";
            // 
            // minUpDataTimeoutTB
            // 
            resources.ApplyResources(this.minUpDataTimeoutTB, "minUpDataTimeoutTB");
            this.minUpDataTimeoutTB.Name = "minUpDataTimeoutTB";
            // 
            // connectionProtocolGB
            // 
            resources.ApplyResources(this.connectionProtocolGB, "connectionProtocolGB");
            this.connectionProtocolGB.Controls.Add(this.geolocationCB);
            this.connectionProtocolGB.Controls.Add(this.deviceSecretTB);
            this.connectionProtocolGB.Controls.Add(this.deviceSecretLB);
            this.connectionProtocolGB.Controls.Add(this.productKeyTB);
            this.connectionProtocolGB.Controls.Add(this.productKeyLB);
            this.connectionProtocolGB.Controls.Add(this.deviceNameTB);
            this.connectionProtocolGB.Controls.Add(this.deviceNameLB);
            this.connectionProtocolGB.Name = "connectionProtocolGB";
            this.connectionProtocolGB.TabStop = false;
            // 
            // geolocationCB
            // 
            resources.ApplyResources(this.geolocationCB, "geolocationCB");
            this.geolocationCB.Name = "geolocationCB";
            this.geolocationCB.UseVisualStyleBackColor = true;
            // 
            // deviceSecretTB
            // 
            resources.ApplyResources(this.deviceSecretTB, "deviceSecretTB");
            this.deviceSecretTB.Name = "deviceSecretTB";
            // 
            // deviceSecretLB
            // 
            resources.ApplyResources(this.deviceSecretLB, "deviceSecretLB");
            this.deviceSecretLB.Name = "deviceSecretLB";
            // 
            // productKeyTB
            // 
            resources.ApplyResources(this.productKeyTB, "productKeyTB");
            this.productKeyTB.Name = "productKeyTB";
            // 
            // productKeyLB
            // 
            resources.ApplyResources(this.productKeyLB, "productKeyLB");
            this.productKeyLB.Name = "productKeyLB";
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
            // keepAliveTB
            // 
            resources.ApplyResources(this.keepAliveTB, "keepAliveTB");
            this.keepAliveTB.Name = "keepAliveTB";
            // 
            // keepAliveUnitLB
            // 
            resources.ApplyResources(this.keepAliveUnitLB, "keepAliveUnitLB");
            this.keepAliveUnitLB.Name = "keepAliveUnitLB";
            // 
            // saveDataTiemoutGB
            // 
            resources.ApplyResources(this.saveDataTiemoutGB, "saveDataTiemoutGB");
            this.saveDataTiemoutGB.Controls.Add(this.maxSaveDataTimeoutTB);
            this.saveDataTiemoutGB.Controls.Add(this.minSaveDataTimeoutTB);
            this.saveDataTiemoutGB.Controls.Add(this.minSaveDataTimeoutLB);
            this.saveDataTiemoutGB.Controls.Add(this.maxSaveDataTimeoutUnitLB);
            this.saveDataTiemoutGB.Controls.Add(this.maxSaveDataTimeoutLB);
            this.saveDataTiemoutGB.Controls.Add(this.minSaveDataTimeoutUnitLB);
            this.saveDataTiemoutGB.Name = "saveDataTiemoutGB";
            this.saveDataTiemoutGB.TabStop = false;
            // 
            // maxSaveDataTimeoutTB
            // 
            resources.ApplyResources(this.maxSaveDataTimeoutTB, "maxSaveDataTimeoutTB");
            this.maxSaveDataTimeoutTB.Name = "maxSaveDataTimeoutTB";
            // 
            // minSaveDataTimeoutTB
            // 
            resources.ApplyResources(this.minSaveDataTimeoutTB, "minSaveDataTimeoutTB");
            this.minSaveDataTimeoutTB.Name = "minSaveDataTimeoutTB";
            // 
            // minSaveDataTimeoutLB
            // 
            resources.ApplyResources(this.minSaveDataTimeoutLB, "minSaveDataTimeoutLB");
            this.minSaveDataTimeoutLB.Name = "minSaveDataTimeoutLB";
            // 
            // maxSaveDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.maxSaveDataTimeoutUnitLB, "maxSaveDataTimeoutUnitLB");
            this.maxSaveDataTimeoutUnitLB.Name = "maxSaveDataTimeoutUnitLB";
            // 
            // maxSaveDataTimeoutLB
            // 
            resources.ApplyResources(this.maxSaveDataTimeoutLB, "maxSaveDataTimeoutLB");
            this.maxSaveDataTimeoutLB.Name = "maxSaveDataTimeoutLB";
            // 
            // minSaveDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.minSaveDataTimeoutUnitLB, "minSaveDataTimeoutUnitLB");
            this.minSaveDataTimeoutUnitLB.Name = "minSaveDataTimeoutUnitLB";
            // 
            // UpdateAliyunMQTTProtocolPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.keepAliveUnitLB);
            this.Controls.Add(this.keepAliveTB);
            this.Controls.Add(this.keepAliveLB);
            this.Controls.Add(this.connectionProtocolGB);
            this.Controls.Add(this.upDataTimeoutGB);
            this.Controls.Add(this.saveDataTiemoutGB);
            this.Name = "UpdateAliyunMQTTProtocolPageControl";
            this.upDataTimeoutGB.ResumeLayout(false);
            this.upDataTimeoutGB.PerformLayout();
            this.connectionProtocolGB.ResumeLayout(false);
            this.connectionProtocolGB.PerformLayout();
            this.saveDataTiemoutGB.ResumeLayout(false);
            this.saveDataTiemoutGB.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label keepAliveLB;
        private System.Windows.Forms.Label minUpDataTimeoutLB;
        private System.Windows.Forms.Label maxUpDataTimeoutLB;
        private System.Windows.Forms.Label minUpDataTimeoutUnitLB;
        private System.Windows.Forms.Label maxUpDataTimeoutUnitLB;
        private System.Windows.Forms.GroupBox upDataTimeoutGB;
        private System.Windows.Forms.GroupBox connectionProtocolGB;
        private System.Windows.Forms.IntegerBox keepAliveTB;
        private System.Windows.Forms.IntegerBox minUpDataTimeoutTB;
        private System.Windows.Forms.IntegerBox maxUpDataTimeoutTB;
        private System.Windows.Forms.Label keepAliveUnitLB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label productKeyLB;
        private System.Windows.Forms.TextBox productKeyTB;
        private System.Windows.Forms.Label deviceSecretLB;
        private System.Windows.Forms.TextBox deviceSecretTB;
        private System.Windows.Forms.GroupBox saveDataTiemoutGB;
        private System.Windows.Forms.IntegerBox maxSaveDataTimeoutTB;
        private System.Windows.Forms.IntegerBox minSaveDataTimeoutTB;
        private System.Windows.Forms.Label minSaveDataTimeoutLB;
        private System.Windows.Forms.Label maxSaveDataTimeoutUnitLB;
        private System.Windows.Forms.Label maxSaveDataTimeoutLB;
        private System.Windows.Forms.Label minSaveDataTimeoutUnitLB;
        private System.Windows.Forms.CheckBox geolocationCB;
    }
}

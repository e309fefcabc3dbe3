namespace PelmeDor.P500.GUI
{
    partial class UpdateCOMPortPageControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 组件设计器生成的代码
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCOMPortPageControl));
            this.baudrateLB = new System.Windows.Forms.Label();
            this.baudrateCBB = new System.Windows.Forms.ComboBox();
            this.checkbitLB = new System.Windows.Forms.Label();
            this.checkbitCBB = new System.Windows.Forms.ComboBox();
            this.databitLB = new System.Windows.Forms.Label();
            this.databitCBB = new System.Windows.Forms.ComboBox();
            this.stopbitLB = new System.Windows.Forms.Label();
            this.stopbitCBB = new System.Windows.Forms.ComboBox();
            this.brandLB = new System.Windows.Forms.Label();
            this.brandCBB = new System.Windows.Forms.ComboBox();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceTypeCBB = new System.Windows.Forms.ComboBox();
            this.masterIdLB = new System.Windows.Forms.Label();
            this.masterIdTB = new System.Windows.Forms.IntegerBox();
            this.descLB = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // baudrateLB
            // 
            resources.ApplyResources(this.baudrateLB, "baudrateLB");
            this.baudrateLB.Name = "baudrateLB";
            // 
            // baudrateCBB
            // 
            this.baudrateCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudrateCBB.FormattingEnabled = true;
            resources.ApplyResources(this.baudrateCBB, "baudrateCBB");
            this.baudrateCBB.Name = "baudrateCBB";
            // 
            // checkbitLB
            // 
            resources.ApplyResources(this.checkbitLB, "checkbitLB");
            this.checkbitLB.Name = "checkbitLB";
            // 
            // checkbitCBB
            // 
            this.checkbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkbitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.checkbitCBB, "checkbitCBB");
            this.checkbitCBB.Name = "checkbitCBB";
            // 
            // databitLB
            // 
            resources.ApplyResources(this.databitLB, "databitLB");
            this.databitLB.Name = "databitLB";
            // 
            // databitCBB
            // 
            this.databitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.databitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.databitCBB, "databitCBB");
            this.databitCBB.Name = "databitCBB";
            // 
            // stopbitLB
            // 
            resources.ApplyResources(this.stopbitLB, "stopbitLB");
            this.stopbitLB.Name = "stopbitLB";
            // 
            // stopbitCBB
            // 
            this.stopbitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopbitCBB.FormattingEnabled = true;
            resources.ApplyResources(this.stopbitCBB, "stopbitCBB");
            this.stopbitCBB.Name = "stopbitCBB";
            // 
            // brandLB
            // 
            resources.ApplyResources(this.brandLB, "brandLB");
            this.brandLB.Name = "brandLB";
            // 
            // brandCBB
            // 
            this.brandCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.brandCBB.FormattingEnabled = true;
            resources.ApplyResources(this.brandCBB, "brandCBB");
            this.brandCBB.Name = "brandCBB";
            this.brandCBB.SelectedIndexChanged += new System.EventHandler(this.brandCBB_SelectedIndexChanged);
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceTypeCBB
            // 
            this.deviceTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.deviceTypeCBB, "deviceTypeCBB");
            this.deviceTypeCBB.Name = "deviceTypeCBB";
            // 
            // masterIdLB
            // 
            resources.ApplyResources(this.masterIdLB, "masterIdLB");
            this.masterIdLB.Name = "masterIdLB";
            // 
            // masterIdTB
            // 
            resources.ApplyResources(this.masterIdTB, "masterIdTB");
            this.masterIdTB.Name = "masterIdTB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            // 
            // UpdateCOMPortPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.descRTB);
            this.Controls.Add(this.descLB);
            this.Controls.Add(this.masterIdTB);
            this.Controls.Add(this.stopbitCBB);
            this.Controls.Add(this.baudrateLB);
            this.Controls.Add(this.masterIdLB);
            this.Controls.Add(this.baudrateCBB);
            this.Controls.Add(this.stopbitLB);
            this.Controls.Add(this.checkbitLB);
            this.Controls.Add(this.deviceTypeCBB);
            this.Controls.Add(this.checkbitCBB);
            this.Controls.Add(this.databitCBB);
            this.Controls.Add(this.brandLB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.brandCBB);
            this.Controls.Add(this.databitLB);
            this.Name = "UpdateCOMPortPageControl";
            this.Load += new System.EventHandler(this.UpdateCOMPortPageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ComboBox stopbitCBB;
        private System.Windows.Forms.Label stopbitLB;
        private System.Windows.Forms.ComboBox databitCBB;
        private System.Windows.Forms.Label databitLB;
        private System.Windows.Forms.ComboBox checkbitCBB;
        private System.Windows.Forms.Label checkbitLB;
        private System.Windows.Forms.ComboBox baudrateCBB;
        private System.Windows.Forms.Label baudrateLB;
        private System.Windows.Forms.IntegerBox masterIdTB;
        private System.Windows.Forms.Label masterIdLB;
        private System.Windows.Forms.ComboBox deviceTypeCBB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.ComboBox brandCBB;
        private System.Windows.Forms.Label brandLB;
        private System.Windows.Forms.Label descLB;
        private System.Windows.Forms.RichTextBox descRTB;
    }
}

using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    partial class UpdateMitsubishiPLCVariablePageControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateMitsubishiPLCVariablePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.plcAddressLB = new System.Windows.Forms.Label();
            this.plcAddressTB = new System.Windows.Forms.VariableAddressBox();
            this.dataTypeLB = new System.Windows.Forms.Label();
            this.dataTypeCBB = new System.Windows.Forms.ComboBox();
            this.ioTypeLB = new System.Windows.Forms.Label();
            this.ioTypeCBB = new System.Windows.Forms.ComboBox();
            this.opcCB = new System.Windows.Forms.CheckBox();
            this.descriptionLB = new System.Windows.Forms.Label();
            this.descriptionRTB = new System.Windows.Forms.RichTextBox();
            this.nameTB = new System.Windows.Forms.VariableNameBox2();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // plcAddressLB
            // 
            resources.ApplyResources(this.plcAddressLB, "plcAddressLB");
            this.plcAddressLB.Name = "plcAddressLB";
            // 
            // plcAddressTB
            // 
            resources.ApplyResources(this.plcAddressTB, "plcAddressTB");
            this.plcAddressTB.Name = "plcAddressTB";
            this.plcAddressTB.ShortcutsEnabled = false;
            this.plcAddressTB.Leave += new System.EventHandler(this.plcAddressCBB_Leave);
            // 
            // dataTypeLB
            // 
            resources.ApplyResources(this.dataTypeLB, "dataTypeLB");
            this.dataTypeLB.Name = "dataTypeLB";
            // 
            // dataTypeCBB
            // 
            this.dataTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.dataTypeCBB, "dataTypeCBB");
            this.dataTypeCBB.Name = "dataTypeCBB";
            this.dataTypeCBB.DropDown += new System.EventHandler(this.dataTypeCBB_DropDown);
            // 
            // ioTypeLB
            // 
            resources.ApplyResources(this.ioTypeLB, "ioTypeLB");
            this.ioTypeLB.Name = "ioTypeLB";
            // 
            // ioTypeCBB
            // 
            this.ioTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ioTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.ioTypeCBB, "ioTypeCBB");
            this.ioTypeCBB.Name = "ioTypeCBB";
            this.ioTypeCBB.DropDown += new System.EventHandler(this.ioTypeCBB_DropDown);
            // 
            // opcCB
            // 
            resources.ApplyResources(this.opcCB, "opcCB");
            this.opcCB.Name = "opcCB";
            this.opcCB.UseVisualStyleBackColor = true;
            // 
            // descriptionLB
            // 
            resources.ApplyResources(this.descriptionLB, "descriptionLB");
            this.descriptionLB.Name = "descriptionLB";
            // 
            // descriptionRTB
            // 
            resources.ApplyResources(this.descriptionRTB, "descriptionRTB");
            this.descriptionRTB.Name = "descriptionRTB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ShortcutsEnabled = false;
            // 
            // UpdateMitsubishiPLCVariablePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.descriptionRTB);
            this.Controls.Add(this.descriptionLB);
            this.Controls.Add(this.opcCB);
            this.Controls.Add(this.ioTypeCBB);
            this.Controls.Add(this.ioTypeLB);
            this.Controls.Add(this.dataTypeCBB);
            this.Controls.Add(this.dataTypeLB);
            this.Controls.Add(this.plcAddressTB);
            this.Controls.Add(this.plcAddressLB);
            this.Controls.Add(this.nameLB);
            this.Name = "UpdateMitsubishiPLCVariablePageControl";
            this.Load += new System.EventHandler(this.UpdateMitsubishiPLCVariablePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.Label plcAddressLB;
        private System.Windows.Forms.VariableAddressBox plcAddressTB;
        private System.Windows.Forms.Label dataTypeLB;
        private System.Windows.Forms.ComboBox dataTypeCBB;
        private System.Windows.Forms.Label ioTypeLB;
        private System.Windows.Forms.ComboBox ioTypeCBB;
        private System.Windows.Forms.CheckBox opcCB;
        private System.Windows.Forms.Label descriptionLB;
        private System.Windows.Forms.RichTextBox descriptionRTB;
        private System.Windows.Forms.VariableNameBox2 nameTB;
    }
}

namespace PelmeDor.Common.GUI
{
    partial class AddAliyunMQTTVariablePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddAliyunMQTTVariablePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.dataTypeLB = new System.Windows.Forms.Label();
            this.ioTypeLB = new System.Windows.Forms.Label();
            this.descriptionLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.VariableNameBox2();
            this.dataTypeCBB = new System.Windows.Forms.ComboBox();
            this.ioTypeCBB = new System.Windows.Forms.ComboBox();
            this.descriptionRTB = new System.Windows.Forms.RichTextBox();
            this.opcCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // dataTypeLB
            // 
            resources.ApplyResources(this.dataTypeLB, "dataTypeLB");
            this.dataTypeLB.Name = "dataTypeLB";
            // 
            // ioTypeLB
            // 
            resources.ApplyResources(this.ioTypeLB, "ioTypeLB");
            this.ioTypeLB.Name = "ioTypeLB";
            // 
            // descriptionLB
            // 
            resources.ApplyResources(this.descriptionLB, "descriptionLB");
            this.descriptionLB.Name = "descriptionLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ShortcutsEnabled = false;
            // 
            // dataTypeCBB
            // 
            this.dataTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.dataTypeCBB, "dataTypeCBB");
            this.dataTypeCBB.Name = "dataTypeCBB";
            // 
            // ioTypeCBB
            // 
            this.ioTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ioTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.ioTypeCBB, "ioTypeCBB");
            this.ioTypeCBB.Name = "ioTypeCBB";
            // 
            // descriptionRTB
            // 
            resources.ApplyResources(this.descriptionRTB, "descriptionRTB");
            this.descriptionRTB.Name = "descriptionRTB";
            // 
            // opcCB
            // 
            resources.ApplyResources(this.opcCB, "opcCB");
            this.opcCB.Name = "opcCB";
            this.opcCB.UseVisualStyleBackColor = true;
            // 
            // AddAliyunMQTTVariablePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.opcCB);
            this.Controls.Add(this.descriptionRTB);
            this.Controls.Add(this.ioTypeCBB);
            this.Controls.Add(this.dataTypeCBB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.descriptionLB);
            this.Controls.Add(this.ioTypeLB);
            this.Controls.Add(this.dataTypeLB);
            this.Controls.Add(this.nameLB);
            this.Name = "AddAliyunMQTTVariablePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.Label dataTypeLB;
        private System.Windows.Forms.Label ioTypeLB;
        private System.Windows.Forms.Label descriptionLB;
        private System.Windows.Forms.VariableNameBox2 nameTB;
        private System.Windows.Forms.ComboBox dataTypeCBB;
        private System.Windows.Forms.ComboBox ioTypeCBB;
        private System.Windows.Forms.RichTextBox descriptionRTB;
        private System.Windows.Forms.CheckBox opcCB;
    }
}

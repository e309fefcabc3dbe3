using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    partial class UpdateSytavikMQTTVariablePageControl
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSytavikMQTTVariablePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.dataTypeLB = new System.Windows.Forms.Label();
            this.ioTypeLB = new System.Windows.Forms.Label();
            this.descriptionLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.VariableNameBox2();
            this.dataTypeCBB = new System.Windows.Forms.ComboBox();
            this.ioTypeCBB = new System.Windows.Forms.ComboBox();
            this.descriptionRTB = new System.Windows.Forms.RichTextBox();
            this.opcCB = new System.Windows.Forms.CheckBox();
            this.qosLB = new System.Windows.Forms.Label();
            this.qosCBB = new System.Windows.Forms.ComboBox();
            this.intervalLB = new System.Windows.Forms.Label();
            this.intervalTB = new System.Windows.Forms.IntegerBox();
            this.histroyCB = new System.Windows.Forms.CheckBox();
            this.intervalUnitLB = new System.Windows.Forms.Label();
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
            // qosLB
            // 
            resources.ApplyResources(this.qosLB, "qosLB");
            this.qosLB.Name = "qosLB";
            // 
            // qosCBB
            // 
            this.qosCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.qosCBB.FormattingEnabled = true;
            resources.ApplyResources(this.qosCBB, "qosCBB");
            this.qosCBB.Name = "qosCBB";
            // 
            // intervalLB
            // 
            resources.ApplyResources(this.intervalLB, "intervalLB");
            this.intervalLB.Name = "intervalLB";
            // 
            // intervalTB
            // 
            resources.ApplyResources(this.intervalTB, "intervalTB");
            this.intervalTB.Name = "intervalTB";
            // 
            // histroyCB
            // 
            resources.ApplyResources(this.histroyCB, "histroyCB");
            this.histroyCB.Name = "histroyCB";
            this.histroyCB.UseVisualStyleBackColor = true;
            // 
            // intervalUnitLB
            // 
            resources.ApplyResources(this.intervalUnitLB, "intervalUnitLB");
            this.intervalUnitLB.Name = "intervalUnitLB";
            // 
            // UpdateSytavikMQTTVariablePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.intervalUnitLB);
            this.Controls.Add(this.histroyCB);
            this.Controls.Add(this.intervalTB);
            this.Controls.Add(this.intervalLB);
            this.Controls.Add(this.qosCBB);
            this.Controls.Add(this.qosLB);
            this.Controls.Add(this.opcCB);
            this.Controls.Add(this.descriptionRTB);
            this.Controls.Add(this.ioTypeCBB);
            this.Controls.Add(this.dataTypeCBB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.descriptionLB);
            this.Controls.Add(this.ioTypeLB);
            this.Controls.Add(this.dataTypeLB);
            this.Controls.Add(this.nameLB);
            this.Name = "UpdateSytavikMQTTVariablePageControl";
            this.Load += new System.EventHandler(this.UpdateSytavikMQTTVariablePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.Label dataTypeLB;
        private System.Windows.Forms.Label ioTypeLB;
        private System.Windows.Forms.Label descriptionLB;
        private VariableNameBox2 nameTB;
        private System.Windows.Forms.ComboBox dataTypeCBB;
        private System.Windows.Forms.ComboBox ioTypeCBB;
        private System.Windows.Forms.RichTextBox descriptionRTB;
        private System.Windows.Forms.CheckBox opcCB;
        private System.Windows.Forms.Label qosLB;
        private System.Windows.Forms.ComboBox qosCBB;
        private System.Windows.Forms.Label intervalLB;
        private IntegerBox intervalTB;
        private System.Windows.Forms.CheckBox histroyCB;
        private System.Windows.Forms.Label intervalUnitLB;
    }
}

namespace PelmeDor.Common.GUI
{
    partial class ProfiNetVariableGroupEditPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetVariableGroupEditPageControl));
            this.ioTypeLB = new System.Windows.Forms.Label();
            this.addrInLB = new System.Windows.Forms.Label();
            this.addrOutLB = new System.Windows.Forms.Label();
            this.countLB = new System.Windows.Forms.Label();
            this.ioTypeTB = new System.Windows.Forms.TextBox();
            this.addrInTB = new System.Windows.Forms.IntegerBox();
            this.addrOutTB = new System.Windows.Forms.IntegerBox();
            this.countTB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ioTypeLB
            // 
            resources.ApplyResources(this.ioTypeLB, "ioTypeLB");
            this.ioTypeLB.Name = "ioTypeLB";
            // 
            // addrInLB
            // 
            resources.ApplyResources(this.addrInLB, "addrInLB");
            this.addrInLB.Name = "addrInLB";
            // 
            // addrOutLB
            // 
            resources.ApplyResources(this.addrOutLB, "addrOutLB");
            this.addrOutLB.Name = "addrOutLB";
            // 
            // countLB
            // 
            resources.ApplyResources(this.countLB, "countLB");
            this.countLB.Name = "countLB";
            // 
            // ioTypeTB
            // 
            resources.ApplyResources(this.ioTypeTB, "ioTypeTB");
            this.ioTypeTB.Name = "ioTypeTB";
            this.ioTypeTB.ReadOnly = true;
            // 
            // addrInTB
            // 
            resources.ApplyResources(this.addrInTB, "addrInTB");
            this.addrInTB.Name = "addrInTB";
            // 
            // addrOutTB
            // 
            resources.ApplyResources(this.addrOutTB, "addrOutTB");
            this.addrOutTB.Name = "addrOutTB";
            // 
            // countTB
            // 
            resources.ApplyResources(this.countTB, "countTB");
            this.countTB.Name = "countTB";
            this.countTB.ReadOnly = true;
            // 
            // ProfiNetVariableGroupEditPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.countTB);
            this.Controls.Add(this.addrOutTB);
            this.Controls.Add(this.addrInTB);
            this.Controls.Add(this.ioTypeTB);
            this.Controls.Add(this.countLB);
            this.Controls.Add(this.addrOutLB);
            this.Controls.Add(this.addrInLB);
            this.Controls.Add(this.ioTypeLB);
            this.Name = "ProfiNetVariableGroupEditPageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label ioTypeLB;
        private System.Windows.Forms.Label addrInLB;
        private System.Windows.Forms.Label addrOutLB;
        private System.Windows.Forms.Label countLB;
        private System.Windows.Forms.TextBox ioTypeTB;
        private System.Windows.Forms.IntegerBox addrInTB;
        private System.Windows.Forms.IntegerBox addrOutTB;
        private System.Windows.Forms.TextBox countTB;
    }
}

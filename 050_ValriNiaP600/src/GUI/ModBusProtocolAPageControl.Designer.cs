namespace ValriNia.P600.GUI {
    partial class ModBusProtocolAPageControl {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusProtocolAPageControl));
            this.rtuGB = new System.Windows.Forms.GroupBox();
            this.tcpGB = new System.Windows.Forms.GroupBox();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.centerTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtuGB
            // 
            resources.ApplyResources(this.rtuGB, "rtuGB");
            this.rtuGB.Name = "rtuGB";
            this.rtuGB.TabStop = false;
            // 
            // tcpGB
            // 
            resources.ApplyResources(this.tcpGB, "tcpGB");
            this.tcpGB.Name = "tcpGB";
            this.tcpGB.TabStop = false;
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.rtuGB, 0, 0);
            this.centerTLP.Controls.Add(this.tcpGB, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // ModBusProtocolAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ModBusProtocolAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox rtuGB;
        private System.Windows.Forms.GroupBox tcpGB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
    }
}

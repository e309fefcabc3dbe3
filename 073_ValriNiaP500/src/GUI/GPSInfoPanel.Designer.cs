using NLog;
using System.ComponentModel;


namespace ValriNia.P500.GUI
{
    partial class GPSInfoPanel
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GPSInfoPanel));
            this.gpsEnableLB = new System.Windows.Forms.Label();
            this.gpsEnableTB = new System.Windows.Forms.TextBox();
            this.longitudeLB = new System.Windows.Forms.Label();
            this.longitudeTB = new System.Windows.Forms.TextBox();
            this.latitudeLB = new System.Windows.Forms.Label();
            this.latitudeTB = new System.Windows.Forms.TextBox();
            this.satelliteNumberLB = new System.Windows.Forms.Label();
            this.satelliteNumberTB = new System.Windows.Forms.TextBox();
            this.accuracyLB = new System.Windows.Forms.Label();
            this.accuracyTB = new System.Windows.Forms.TextBox();
            this.altitudeLB = new System.Windows.Forms.Label();
            this.altitudeTB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // gpsEnableLB
            // 
            resources.ApplyResources(this.gpsEnableLB, "gpsEnableLB");
            this.gpsEnableLB.Name = "gpsEnableLB";
            // 
            // gpsEnableTB
            // 
            resources.ApplyResources(this.gpsEnableTB, "gpsEnableTB");
            this.gpsEnableTB.Name = "gpsEnableTB";
            this.gpsEnableTB.ReadOnly = true;
            // 
            // longitudeLB
            // 
            resources.ApplyResources(this.longitudeLB, "longitudeLB");
            this.longitudeLB.Name = "longitudeLB";
            // 
            // longitudeTB
            // 
            resources.ApplyResources(this.longitudeTB, "longitudeTB");
            this.longitudeTB.Name = "longitudeTB";
            this.longitudeTB.ReadOnly = true;
            // 
            // latitudeLB
            // 
            resources.ApplyResources(this.latitudeLB, "latitudeLB");
            this.latitudeLB.Name = "latitudeLB";
            // 
            // latitudeTB
            // 
            resources.ApplyResources(this.latitudeTB, "latitudeTB");
            this.latitudeTB.Name = "latitudeTB";
            this.latitudeTB.ReadOnly = true;
            // 
            // satelliteNumberLB
            // 
            resources.ApplyResources(this.satelliteNumberLB, "satelliteNumberLB");
            this.satelliteNumberLB.Name = "satelliteNumberLB";
            // 
            // satelliteNumberTB
            // 
            resources.ApplyResources(this.satelliteNumberTB, "satelliteNumberTB");
            this.satelliteNumberTB.Name = "satelliteNumberTB";
            this.satelliteNumberTB.ReadOnly = true;
            // 
            // accuracyLB
            // 
            resources.ApplyResources(this.accuracyLB, "accuracyLB");
            this.accuracyLB.Name = "accuracyLB";
            // 
            // accuracyTB
            // 
            resources.ApplyResources(this.accuracyTB, "accuracyTB");
            this.accuracyTB.Name = "accuracyTB";
            this.accuracyTB.ReadOnly = true;
            // 
            // altitudeLB
            // 
            resources.ApplyResources(this.altitudeLB, "altitudeLB");
            this.altitudeLB.Name = "altitudeLB";
            // 
            // altitudeTB
            // 
            resources.ApplyResources(this.altitudeTB, "altitudeTB");
            this.altitudeTB.Name = "altitudeTB";
            this.altitudeTB.ReadOnly = true;
            // 
            // GPSInfoPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.altitudeTB);
            this.Controls.Add(this.altitudeLB);
            this.Controls.Add(this.accuracyTB);
            this.Controls.Add(this.accuracyLB);
            this.Controls.Add(this.satelliteNumberTB);
            this.Controls.Add(this.satelliteNumberLB);
            this.Controls.Add(this.latitudeTB);
            this.Controls.Add(this.latitudeLB);
            this.Controls.Add(this.longitudeTB);
            this.Controls.Add(this.longitudeLB);
            this.Controls.Add(this.gpsEnableTB);
            this.Controls.Add(this.gpsEnableLB);
            this.Name = "GPSInfoPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label gpsEnableLB;
        private System.Windows.Forms.TextBox gpsEnableTB;
        private System.Windows.Forms.Label longitudeLB;
        private System.Windows.Forms.TextBox longitudeTB;
        private System.Windows.Forms.Label latitudeLB;
        private System.Windows.Forms.TextBox latitudeTB;
        private System.Windows.Forms.Label satelliteNumberLB;
        private System.Windows.Forms.TextBox satelliteNumberTB;
        private System.Windows.Forms.TextBox accuracyTB;
        private System.Windows.Forms.Label altitudeLB;
        private System.Windows.Forms.TextBox altitudeTB;
        private System.Windows.Forms.Label accuracyLB;
    }
}

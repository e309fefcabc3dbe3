/*
 * Shows one serial port's settings read-only. Fill takes the JToken that a parent placed in Tag
 * and copies its string fields into text boxes. Fill must be called after each Tag change, since
 * nothing else reads Tag.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P700 {
    [AppUI(Names = new string[] { "CM710COMPagePanel" }, Types = new Type[] { typeof(CM710COMPagePanel) })]
    public class CM710COMPagePanel : UserControl {
        private Label portNameLB;
        private TextBox portNameTB;
        private Label baudrateLB;
        private Label databitLB;
        private Label checkbitLB;
        private Label stopbitLB;
        private Label timeoutLB;
        private TextBox baudrateTB;
        private TextBox databitTB;
        private TextBox checkbitTB;
        private TextBox stopbitTB;
        private TextBox timeoutTB;
        private Label timeoutUnitLB;
        private Panel contentPanel;
        private System.ComponentModel.IContainer components = null;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public CM710COMPagePanel() {
            InitializeComponent();
        }

        // A Tag that is not a JToken leaves the boxes unchanged. A missing key yields null for
        // that box, so data without "Interval", such as the COM group's sample entries, leaves the
        // interval box with no text.
        public void Fill() {
            JToken comJToken = this.Tag as JToken;
            if (comJToken != null) {
                this.portNameTB.Text = comJToken.Value<string>("Name");
                this.baudrateTB.Text = comJToken.Value<string>("BaudRate");
                this.databitTB.Text = comJToken.Value<string>("DataBit");
                this.checkbitTB.Text = comJToken.Value<string>("CheckBit");
                this.stopbitTB.Text = comJToken.Value<string>("StopBit");
                this.intervalTB.Text = comJToken.Value<string>("Interval");
                this.timeoutTB.Text = comJToken.Value<string>("Timeout");
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM710COMPagePanel));
            this.portNameLB = new System.Windows.Forms.Label();
            this.portNameTB = new System.Windows.Forms.TextBox();
            this.baudrateLB = new System.Windows.Forms.Label();
            this.databitLB = new System.Windows.Forms.Label();
            this.checkbitLB = new System.Windows.Forms.Label();
            this.stopbitLB = new System.Windows.Forms.Label();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.baudrateTB = new System.Windows.Forms.TextBox();
            this.databitTB = new System.Windows.Forms.TextBox();
            this.checkbitTB = new System.Windows.Forms.TextBox();
            this.stopbitTB = new System.Windows.Forms.TextBox();
            this.timeoutTB = new System.Windows.Forms.TextBox();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.intervalTB = new System.Windows.Forms.TextBox();
            this.intervalLB = new System.Windows.Forms.Label();
            this.intervalUnitLB = new System.Windows.Forms.Label();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // portNameLB
            // 
            resources.ApplyResources(this.portNameLB, "portNameLB");
            this.portNameLB.Name = "portNameLB";
            // 
            // portNameTB
            // 
            resources.ApplyResources(this.portNameTB, "portNameTB");
            this.portNameTB.Name = "portNameTB";
            this.portNameTB.ReadOnly = true;
            // 
            // baudrateLB
            // 
            resources.ApplyResources(this.baudrateLB, "baudrateLB");
            this.baudrateLB.Name = "baudrateLB";
            // 
            // databitLB
            // 
            resources.ApplyResources(this.databitLB, "databitLB");
            this.databitLB.Name = "databitLB";
            // 
            // checkbitLB
            // 
            resources.ApplyResources(this.checkbitLB, "checkbitLB");
            this.checkbitLB.Name = "checkbitLB";
            // 
            // stopbitLB
            // 
            resources.ApplyResources(this.stopbitLB, "stopbitLB");
            this.stopbitLB.Name = "stopbitLB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // baudrateTB
            // 
            resources.ApplyResources(this.baudrateTB, "baudrateTB");
            this.baudrateTB.Name = "baudrateTB";
            this.baudrateTB.ReadOnly = true;
            // 
            // databitTB
            // 
            resources.ApplyResources(this.databitTB, "databitTB");
            this.databitTB.Name = "databitTB";
            this.databitTB.ReadOnly = true;
            // 
            // checkbitTB
            // 
            resources.ApplyResources(this.checkbitTB, "checkbitTB");
            this.checkbitTB.Name = "checkbitTB";
            this.checkbitTB.ReadOnly = true;
            // 
            // stopbitTB
            // 
            resources.ApplyResources(this.stopbitTB, "stopbitTB");
            this.stopbitTB.Name = "stopbitTB";
            this.stopbitTB.ReadOnly = true;
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            this.timeoutTB.ReadOnly = true;
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.intervalTB);
            this.contentPanel.Controls.Add(this.intervalLB);
            this.contentPanel.Controls.Add(this.intervalUnitLB);
            this.contentPanel.Controls.Add(this.timeoutUnitLB);
            this.contentPanel.Controls.Add(this.timeoutTB);
            this.contentPanel.Controls.Add(this.timeoutLB);
            this.contentPanel.Controls.Add(this.stopbitTB);
            this.contentPanel.Controls.Add(this.stopbitLB);
            this.contentPanel.Controls.Add(this.checkbitTB);
            this.contentPanel.Controls.Add(this.checkbitLB);
            this.contentPanel.Controls.Add(this.databitTB);
            this.contentPanel.Controls.Add(this.databitLB);
            this.contentPanel.Controls.Add(this.baudrateTB);
            this.contentPanel.Controls.Add(this.baudrateLB);
            this.contentPanel.Controls.Add(this.portNameTB);
            this.contentPanel.Controls.Add(this.portNameLB);
            this.contentPanel.Name = "contentPanel";
            // 
            // intervalTB
            // 
            resources.ApplyResources(this.intervalTB, "intervalTB");
            this.intervalTB.Name = "intervalTB";
            this.intervalTB.ReadOnly = true;
            // 
            // intervalLB
            // 
            resources.ApplyResources(this.intervalLB, "intervalLB");
            this.intervalLB.Name = "intervalLB";
            // 
            // intervalUnitLB
            // 
            resources.ApplyResources(this.intervalUnitLB, "intervalUnitLB");
            this.intervalUnitLB.Name = "intervalUnitLB";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.contentPanel);
            this.Name = "CM710COMPagePanel";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        // Declared below the designer region, but created, laid out and added to contentPanel in
        // InitializeComponent like the other controls.
        private TextBox intervalTB;
        private Label intervalLB;
        private Label intervalUnitLB;
    }
}

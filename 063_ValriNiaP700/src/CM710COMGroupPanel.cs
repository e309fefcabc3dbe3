/*
 * Shows four serial-port settings pages in a 2×2 grid and feeds them from a JSON array kept in
 * Tag. The constructor seeds Tag with four sample port objects. A caller may replace Tag with its
 * own array, then must call Fill. Fill hands elements 0 to 3, in order, to the four page panels
 * and makes each one render its element. Nothing shows on the pages until Fill runs.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace ValriNia.P700 {
    public class CM710COMGroupPanel : UserControl {
        private Panel contentPanel;
        private CM710COMPagePanel comPagePanel4;
        private CM710COMPagePanel comPagePanel3;
        private CM710COMPagePanel comPagePanel2;
        private CM710COMPagePanel comPagePanel1;
        public CM710COMPagePanel COMPagePanel1 {
            // Assignments are discarded; the property only exposes the designer-created panel.
            set { return; }
            get { return this.comPagePanel1; }
        }
        public CM710COMPagePanel COMPagePanel2 {
            set { return; }
            get { return this.comPagePanel2; }
        }
        public CM710COMPagePanel COMPagePanel3 {
            set { return; }
            get { return this.comPagePanel3; }
        }
        public CM710COMPagePanel COMPagePanel4 {
            set { return; }
            get { return this.comPagePanel4; }
        }
        private System.ComponentModel.IContainer components = null;
        public CM710COMGroupPanel() {
            InitializeComponent();
            JArray comJArray = new JArray();
            // Sample data only: for i = 2 the entry is Name "COM2" and BaudRate "1002", with the
            // index as text in the other numeric fields.
            for (int i = 0; i < 4; i++) {
                JToken comJToken = new JObject();
                comJToken["Name"] = "COM" + i.ToString();
                comJToken["PortTypeName"] = "RS485";
                comJToken["BaudRate"] = "100" + i.ToString();
                comJToken["DataBit"] = i.ToString();
                comJToken["CheckBit"] = i.ToString();
                comJToken["StopBit"] = i.ToString();
                comJToken["Timeout"] = i.ToString();
                comJArray.Add(comJToken);
            }
            this.Tag = comJArray;
        }
        public void Fill() {
            JArray comJArray = this.Tag as JArray;
            // A null or empty Tag leaves every page showing whatever it had before.
            if (comJArray != null && comJArray.Count > 0) {
                //目前界面是通过生成的几个延用下来的所以只能这么写新界面可以一个循环搞定
                this.comPagePanel1.Tag = comJArray[0];
                this.comPagePanel1.Fill();
                // Each later page is filled only if the array reaches it, and elements past the
                // fourth are ignored.
                if (comJArray.Count > 1) {
                    this.comPagePanel2.Tag = comJArray[1];
                    this.comPagePanel2.Fill();
                }
                if (comJArray.Count > 2) {
                    this.comPagePanel3.Tag = comJArray[2];
                    this.comPagePanel3.Fill();
                }
                if (comJArray.Count > 3) {
                    this.comPagePanel4.Tag = comJArray[3];
                    this.comPagePanel4.Fill();
                }
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Lays the four 230×235 pages out in a 477×486 control: panel1 top-left, panel2 top-right,
        /// panel3 bottom-left and panel4 bottom-right.
        /// </summary>
        private void InitializeComponent() {
            this.contentPanel = new System.Windows.Forms.Panel();
            this.comPagePanel4 = new ValriNia.P700.CM710COMPagePanel();
            this.comPagePanel3 = new ValriNia.P700.CM710COMPagePanel();
            this.comPagePanel2 = new ValriNia.P700.CM710COMPagePanel();
            this.comPagePanel1 = new ValriNia.P700.CM710COMPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.comPagePanel4);
            this.contentPanel.Controls.Add(this.comPagePanel3);
            this.contentPanel.Controls.Add(this.comPagePanel2);
            this.contentPanel.Controls.Add(this.comPagePanel1);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(477, 486);
            this.contentPanel.TabIndex = 0;
            // 
            // comPagePanel4
            // 
            this.comPagePanel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comPagePanel4.Location = new System.Drawing.Point(243, 247);
            this.comPagePanel4.Margin = new System.Windows.Forms.Padding(4);
            this.comPagePanel4.Name = "comPagePanel4";
            this.comPagePanel4.Size = new System.Drawing.Size(230, 235);
            this.comPagePanel4.TabIndex = 3;
            // 
            // comPagePanel3
            // 
            this.comPagePanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comPagePanel3.Location = new System.Drawing.Point(4, 247);
            this.comPagePanel3.Margin = new System.Windows.Forms.Padding(4);
            this.comPagePanel3.Name = "comPagePanel3";
            this.comPagePanel3.Size = new System.Drawing.Size(230, 235);
            this.comPagePanel3.TabIndex = 2;
            // 
            // comPagePanel2
            // 
            this.comPagePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comPagePanel2.Location = new System.Drawing.Point(242, 4);
            this.comPagePanel2.Margin = new System.Windows.Forms.Padding(4);
            this.comPagePanel2.Name = "comPagePanel2";
            this.comPagePanel2.Size = new System.Drawing.Size(230, 235);
            this.comPagePanel2.TabIndex = 1;
            // 
            // comPagePanel1
            // 
            this.comPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comPagePanel1.Location = new System.Drawing.Point(4, 4);
            this.comPagePanel1.Margin = new System.Windows.Forms.Padding(4);
            this.comPagePanel1.Name = "comPagePanel1";
            this.comPagePanel1.Size = new System.Drawing.Size(230, 235);
            this.comPagePanel1.TabIndex = 0;
            // 
            // CM710COMGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "CM710COMGroupPanel";
            this.Size = new System.Drawing.Size(477, 486);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

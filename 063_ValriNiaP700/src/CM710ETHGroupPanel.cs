/*
 * Shows two Ethernet settings pages and feeds them from a JSON array in Tag, which the constructor
 * seeds with two sample entries. Fill sends element 0 to ethPagePanel2, drawn on the right, and
 * element 1 to ethPagePanel1 on the left. Check asks the right page first and asks the left page
 * only if the right one passes.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace ValriNia.P700 {
    public class CM710ETHGroupPanel : UserControl {
        private Panel contentPanel;
        private CM710ETHPagePanel ethPagePanel1;
        private CM710ETHPagePanel ethPagePanel2;
        private System.ComponentModel.IContainer components = null;
        public CM710ETHGroupPanel() {
            InitializeComponent();
            JArray ethJArray = new JArray();
            // Sample entries: index i gives the Name "ETH" plus i and an IP address ending in i.
            for (int i = 0; i < 2; i++) {
                JToken ethJToken = new JObject();
                ethJToken["Name"] = "ETH" + i.ToString();
                ethJToken["IPAddress"] = "192.168.0." + i.ToString();
                ethJToken["SubnetMask"] = "255.255.255.255";
                ethJToken["Gateway"] = "192.168.0.1";
                ethJToken["MACAddress"] = "255.255.255.255";
                ethJArray.Add(ethJToken);
            }
            this.Tag = ethJArray;
        }

        public bool Check(){
            // The initial true is always overwritten by the first page's result.
            bool ret = true;
            ret = this.ethPagePanel2.Check();
            if(ret){
                ret = this.ethPagePanel1.Check();
            }
            return ret;
        }

        public void Fill() {
            JArray ethJArray = this.Tag as JArray;
            // With a null or empty Tag, neither page is touched; a one-element array fills only
            // the right page.
            if (ethJArray != null && ethJArray.Count > 0) {
                this.ethPagePanel2.Tag = ethJArray[0];
                this.ethPagePanel2.Fill();
                if (ethJArray.Count > 1) {
                    //目前界面是通过生成的几个延用下来的所以只能这么写新界面可以一个循环搞定
                    this.ethPagePanel1.Tag = ethJArray[1];
                    this.ethPagePanel1.Fill();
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

        private void InitializeComponent() {
            this.contentPanel = new System.Windows.Forms.Panel();
            this.ethPagePanel2 = new ValriNia.P700.CM710ETHPagePanel();
            this.ethPagePanel1 = new ValriNia.P700.CM710ETHPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.ethPagePanel2);
            this.contentPanel.Controls.Add(this.ethPagePanel1);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.TabIndex = 0;
            // 
            // ethPagePanel2
            // 
            this.ethPagePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethPagePanel2.Location = new System.Drawing.Point(242, 4);
            this.ethPagePanel2.Margin = new System.Windows.Forms.Padding(4);
            this.ethPagePanel2.Name = "ethPagePanel2";
            this.ethPagePanel2.Size = new System.Drawing.Size(230, 150);
            this.ethPagePanel2.TabIndex = 1;
            // 
            // ethPagePanel1
            // 
            this.ethPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethPagePanel1.Location = new System.Drawing.Point(4, 4);
            this.ethPagePanel1.Margin = new System.Windows.Forms.Padding(4);
            this.ethPagePanel1.Name = "ethPagePanel1";
            this.ethPagePanel1.Size = new System.Drawing.Size(230, 150);
            this.ethPagePanel1.TabIndex = 0;
            // 
            // CM710ETHGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "ETHGroupPanel";
            this.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

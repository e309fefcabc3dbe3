/*
 * Groups four COMPagePanel instances in a two-by-two grid and gives each one element of a JArray
 * kept in Tag. The constructor seeds Tag with four sample port entries. Fill hands the array out
 * by index to the page panels and calls RenderUI on each one. Check runs the page panels' own
 * Check in order until one of them fails. ReadOnly is passed down to all four page panels.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValriNia.P700 {
    public class COMGroupPanel : UserControl {

        bool __ReadOnly;
        /// <summary>
        /// Setting this pushes the value to every page panel, and Check skips all of them while it
        /// is true.
        /// </summary>
        public bool ReadOnly {
            get {
                return __ReadOnly;
            }
            set {
                __ReadOnly = value;
                this.comPagePanel1.ReadOnly = __ReadOnly;
                this.comPagePanel2.ReadOnly = __ReadOnly;
                this.comPagePanel3.ReadOnly = __ReadOnly;
                this.comPagePanel4.ReadOnly = __ReadOnly;
            }
        }

        #region Properties

        /// <summary>
        /// Returns the top-left page panel; the next three properties return panels 2 to 4 in the
        /// same way.
        /// </summary>
        [AppInjection]
        public COMPagePanel COMPagePanel1 {
            get {
                return comPagePanel1;
            } set {
                ;
            }
        }

        [AppInjection]
        public COMPagePanel COMPagePanel2 {
            get {
                return comPagePanel2;
            } set {
                ;
            }
        }

        [AppInjection]
        public COMPagePanel COMPagePanel3 {
            get {
                return comPagePanel3;
            } set {
                ;
            }
        }

        [AppInjection]
        public COMPagePanel COMPagePanel4 {
            get {
                return comPagePanel4;
            } set {
                ;
            }
        }
        #endregion

        /// <summary>
        /// Seeds Tag with two RS485 entries named COM0 and COM1, followed by two CAN entries named
        /// CAN0 and CAN1, so Fill has four items to show until a caller replaces Tag.
        /// </summary>
        public COMGroupPanel() {
            InitializeComponent();

            JArray thisToken = new JArray();
            for (int i = 0; i < 2; i++) {
                JToken token = new JObject();
                token["Name"] = "COM" + i;
                token["PortTypeName"] = "RS485";
                // This is string concatenation, not addition: i = 1 gives "1001". DataBit,
                // CheckBit, StopBit and Timeout are simply "0" or "1".
                token["BaudRate"] = "100" + i;
                token["DataBit"] = i.ToString();
                token["CheckBit"] = i.ToString();
                token["StopBit"] = i.ToString();
                token["Timeout"] = i.ToString();
                thisToken.Add(token);
            }

            for (int i = 0; i < 2; i++) {
                JToken token = new JObject();
                token["Name"] = "CAN" + i;
                token["PortTypeName"] = "CAN";
                token["BaudRate"] = "100" + i;
                token["DataBit"] = i.ToString();
                token["CheckBit"] = i.ToString();
                token["StopBit"] = i.ToString();
                token["Timeout"] = i.ToString();
                thisToken.Add(token);
            }

            this.Tag = thisToken;
        }

        #region Func

        /// <summary>
        /// Returns true when read-only. Otherwise it checks panels 1 to 4 in order and stops at the
        /// first false, so later panels are not checked at all.
        /// </summary>
        public bool Check() {
            bool result = true;

            if (!__ReadOnly) {
                result = comPagePanel1.Check();
                if (result) {
                    result = comPagePanel2.Check();
                }
                if (result) {
                    result = comPagePanel3.Check();
                }
                if (result) {
                    result = comPagePanel4.Check();
                }
            }

            return result;
        }

        /// <summary>
        /// Element i goes to panel i+1. A shorter array leaves the remaining panels with their
        /// previous Tag, items past the fourth are ignored, and a null or empty array changes
        /// nothing.
        /// </summary>
        public void Fill() {
            JArray thisTokenes = this.Tag as JArray;
            if (thisTokenes != null && thisTokenes.Count > 0) {

                

                comPagePanel1.Tag = thisTokenes[0];
                comPagePanel1.RenderUI();

                if (thisTokenes.Count > 1) {
                    comPagePanel2.Tag = thisTokenes[1];
                    comPagePanel2.RenderUI();
                }
                if (thisTokenes.Count > 2) {
                    comPagePanel3.Tag = thisTokenes[2];
                    comPagePanel3.RenderUI();
                }
                if (thisTokenes.Count > 3) {
                    comPagePanel4.Tag = thisTokenes[3];
                    comPagePanel4.RenderUI();
                }
            }
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        private Panel contentPanel;
        private COMPagePanel comPagePanel4;
        private COMPagePanel comPagePanel3;
        private COMPagePanel comPagePanel2;
        private COMPagePanel comPagePanel1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places four 230x200 panels at (4,4), (242,4), (4,212) and (242,212): two columns 238
        /// pixels apart and two rows 208 pixels apart, inside a 477x416 content panel docked to
        /// fill the control.
        /// </summary>
        private void InitializeComponent() {
            this.contentPanel = new Panel();
            this.comPagePanel4 = new COMPagePanel();
            this.comPagePanel3 = new COMPagePanel();
            this.comPagePanel2 = new COMPagePanel();
            this.comPagePanel1 = new COMPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.comPagePanel4);
            this.contentPanel.Controls.Add(this.comPagePanel3);
            this.contentPanel.Controls.Add(this.comPagePanel2);
            this.contentPanel.Controls.Add(this.comPagePanel1);
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new Size(477, 416);
            this.contentPanel.TabIndex = 0;
            // 
            // comPagePanel4
            // 
            this.comPagePanel4.BorderStyle = BorderStyle.FixedSingle;
            this.comPagePanel4.Location = new Point(242, 212);
            this.comPagePanel4.Margin = new Padding(4);
            this.comPagePanel4.Name = "comPagePanel4";
            this.comPagePanel4.Size = new Size(230, 200);
            this.comPagePanel4.TabIndex = 3;
            // 
            // comPagePanel3
            // 
            this.comPagePanel3.BorderStyle = BorderStyle.FixedSingle;
            this.comPagePanel3.Location = new Point(4, 212);
            this.comPagePanel3.Margin = new Padding(4);
            this.comPagePanel3.Name = "comPagePanel3";
            this.comPagePanel3.Size = new Size(230, 200);
            this.comPagePanel3.TabIndex = 2;
            // 
            // comPagePanel2
            // 
            this.comPagePanel2.BorderStyle = BorderStyle.FixedSingle;
            this.comPagePanel2.Location = new Point(242, 4);
            this.comPagePanel2.Margin = new Padding(4);
            this.comPagePanel2.Name = "comPagePanel2";
            this.comPagePanel2.Size = new Size(230, 200);
            this.comPagePanel2.TabIndex = 1;
            // 
            // comPagePanel1
            // 
            this.comPagePanel1.BorderStyle = BorderStyle.FixedSingle;
            this.comPagePanel1.Location = new Point(4, 4);
            this.comPagePanel1.Margin = new Padding(4);
            this.comPagePanel1.Name = "comPagePanel1";
            this.comPagePanel1.Size = new Size(230, 200);
            this.comPagePanel1.TabIndex = 0;
            // 
            // COMGroupPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "COMGroupPanel";
            this.Size = new Size(477, 416);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * A modal dialog that hosts the injected TDTControl and returns the device type picked in it. Load
 * docks the control into markPanel. OK copies the control's GetTDT result into DeviceType before
 * closing with DialogResult.OK. FormClosing closes the control and releases it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.Instance.GUI {
    [ToolboxItem(false)]
    [AppUI(Name = "TDTForm", Type = typeof(TDTForm))]
    public partial class TDTForm : Form, IAppUI {

        [AppResource("TDTControl")]
        public TDTControl PageControl = null;

        private bool ShieldEvent = false;

        /// <summary>
        /// Stays null unless OK was clicked. Callers should read DeviceType only after ShowDialog
        /// returns OK.
        /// </summary>
        private JToken __DeviceType = null;
        public JToken DeviceType {
            get { return __DeviceType; }
        }

        public TDTForm() {
            InitializeComponent();
        }

        #region AppUIImpl

        public void RenderUI() {

            PageControl.Dock = DockStyle.Fill;
            // Zero margin together with Fill docking makes the page control cover markPanel
            // completely.
            PageControl.Margin = new System.Windows.Forms.Padding() { All = 0 };
            PageControl.RenderUI();
            markPanel.Controls.Add(PageControl);
        }

        public void CloseUI() {
            // The null check and reset make CloseUI safe to run again, for example on a second
            // FormClosing.
            if(PageControl != null) {
                PageControl.CloseUI();
                PageControl = null;
            }
        }

        #endregion

        #region GUIImpl

        private void TDTForm_Load(object sender, EventArgs e) {
            RenderUI();
        }

        private void TDTForm_FormClosing(object sender, FormClosingEventArgs e) {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e) {
            if(!ShieldEvent) {
                ShieldEvent = true;
                // The value is captured before DialogResult is set, because setting it closes the
                // modal dialog and FormClosing then releases PageControl.
                __DeviceType = PageControl.GetTDT();
                DialogResult = DialogResult.OK;
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e) {
            // Cancel leaves DeviceType as it was.
            DialogResult = DialogResult.Cancel;
        }

        #endregion
    }
}

/*
 * Shows three page controls, one per tab, in a single window. When the form loads, RenderUI docks
 * each supplied control into its tab page and pushes the form onto the shared GUI stack. When it
 * closes, CloseUI closes each control, drops the references and pops the stack.
 * InitializeComponent adds the pages in the order CPU, CI, LOC, so that is the tab order whatever
 * the field order.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.P500.GUI
{

    [AppUI(Name = "UpdateCustomHardwarePageForm", Type = typeof(UpdateCustomHardwarePageForm))]
    public class UpdateCustomHardwarePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {

        #region -------------------- 窗体与控件 --------------------
        private System.ComponentModel.IContainer components = null;

        private TabControl tabControl;

        /// <summary>
        /// The pages stay empty until RenderUI adds a page control to each.
        /// </summary>
        private TabPage cpuTP;
        private TabPage locTP;
        private TabPage ciTP;
        #endregion



        #region -------------------- 源 --------------------
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// The three page controls and GUIStack are used without null checks in RenderUI and
        /// CloseUI, so all of them must be assigned before the form loads.
        /// </summary>
        [AppResource("UpdateCustomCPUListPageControl")]
        public UpdateCustomCPUListPageControl CPUPageControl;

        [AppResource("UpdateCustomLOCListPageControl")]
        public UpdateCustomLOCListPageControl LOCPageControl;

        [AppResource("UpdateCustomCIListPageControl")]
        public UpdateCustomCIListPageControl CIPageControl;
        #endregion



        #region -------------------- 构造 --------------------
        public UpdateCustomHardwarePageForm()
        {
            InitializeComponent();
        }
        #endregion

        #region -------------------- 窗体事件 --------------------
        private void UpdateCustomHardwarePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// This handler never sets e.Cancel, so CloseUI runs on every close request that reaches
        /// it.
        /// </summary>
        private void UpdateCustomHardwarePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        #endregion



        #region -------------------- Form --------------------

        #region - Dispose -
        /// <summary>
        /// InitializeComponent never assigns components, so in practice this only forwards to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region - Component Designer generated code -
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCustomHardwarePageForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.cpuTP = new System.Windows.Forms.TabPage();
            this.locTP = new System.Windows.Forms.TabPage();
            this.ciTP = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.cpuTP);
            this.tabControl.Controls.Add(this.ciTP);
            this.tabControl.Controls.Add(this.locTP);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // cpuTP
            // 
            resources.ApplyResources(this.cpuTP, "cpuTP");
            this.cpuTP.Name = "cpuTP";
            this.cpuTP.UseVisualStyleBackColor = true;
            // 
            // locTP
            // 
            resources.ApplyResources(this.locTP, "locTP");
            this.locTP.Name = "locTP";
            this.locTP.UseVisualStyleBackColor = true;
            // 
            // ciTP
            // 
            resources.ApplyResources(this.ciTP, "ciTP");
            this.ciTP.Name = "ciTP";
            this.ciTP.UseVisualStyleBackColor = true;
            // 
            // UpdateCustomHardwarePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = "UpdateCustomHardwarePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCustomHardwarePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCustomHardwarePageForm_Load);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion



        #region -------------------- IAppUI --------------------
        public void RenderUI()
        {
            CPUPageControl.Dock = DockStyle.Fill;
            cpuTP.Controls.Add(CPUPageControl);

            LOCPageControl.Dock = DockStyle.Fill;
            locTP.Controls.Add(LOCPageControl);

            CIPageControl.Dock = DockStyle.Fill;
            ciTP.Controls.Add(CIPageControl);

            // The form is pushed only after all three pages are filled, and the single Pop in
            // CloseUI undoes this push.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            CPUPageControl.CloseUI();
            CPUPageControl = null;

            LOCPageControl.CloseUI();
            LOCPageControl = null;

            CIPageControl.CloseUI();
            CIPageControl = null;

            GUIStack.Pop();
            GUIStack = null;
        }
        #endregion

    }

}

/*
 * Shows the LOC list page control alone, filling the whole form, with the same lifecycle as the
 * three-tab hardware form. Loading docks the supplied control and pushes the form onto the shared
 * GUI stack; closing closes the control, releases it and pops the stack.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.P500.GUI
{

    [AppUI(Name = "UpdateCustomLOCListPageForm", Type = typeof(UpdateCustomLOCListPageForm))]
    public class UpdateCustomLOCListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();



        #region -------------------- 窗体与控件 --------------------
        private System.ComponentModel.IContainer components = null;
        #endregion



        #region -------------------- 源 --------------------
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Must be assigned before Load fires, because RenderUI and CloseUI use it and GUIStack
        /// without null checks.
        /// </summary>
        [AppResource("UpdateCustomLOCListPageControl")]
        public UpdateCustomLOCListPageControl PageControl;
        #endregion



        #region -------------------- 构造 --------------------
        public UpdateCustomLOCListPageForm()
        {
            InitializeComponent();
        }
        #endregion

        #region -------------------- 窗体事件 --------------------
        private void UpdateCustomLOCListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateCustomLOCListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        #endregion



        #region -------------------- Form --------------------

        #region - Dispose -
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCustomLOCListPageForm));
            this.SuspendLayout();
            // 
            // UpdateCustomLOCListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "UpdateCustomLOCListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCustomLOCListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCustomLOCListPageForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion



        #region -------------------- IAppUI --------------------
        public void RenderUI()
        {
            PageControl.Dock = DockStyle.Fill;
            // Added straight to the form's own Controls, since this form has no tab pages; Dock
            // Fill makes it follow the form's size.
            Controls.Add(PageControl);

            GUIStack.Push(this);
        }

        /// <summary>
        /// Closes the page control before popping the stack, then clears both fields so the form
        /// keeps no references after closing.
        /// </summary>
        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;

            GUIStack.Pop();
            GUIStack = null;
        }


        #endregion

    }

}

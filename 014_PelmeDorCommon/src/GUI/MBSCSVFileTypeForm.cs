/*
 * Runs a modal dialog that asks the user for a CSV file type through an embedded
 * MBSCSVFileTypeControl, which the app framework supplies through the AppResource attribute. On
 * Load the form docks that control into markPanel and hands it the form's own Tag. On FormClosing
 * it closes and releases the control. OK copies the control's FileType into the read-only FileType
 * property and reports OK or No by whether a value was chosen. Callers read FileType after
 * ShowDialog returns.
 */
using Mimevan.Tools.UI.Local;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using TorvoLin.Common;
using TorvoLin.Common.TATK;
using NLog;
using NLog.Targets;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSCSVFileTypeForm", Type = typeof(MBSCSVFileTypeForm))]
    public class MBSCSVFileTypeForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("MBSCSVFileTypeControl")]
        public MBSCSVFileTypeControl PageControl;

        /// <summary>
        /// Written only by okBtn_Click, so it stays null until OK has been clicked once.
        /// </summary>
        private string __FileType;

        /// <summary>
        /// Re-entrancy flag: it is set while okBtn_Click runs, so a nested OK click during that
        /// handler is ignored.
        /// </summary>
        private bool ShieldEvent;

        private System.ComponentModel.IContainer components = null;

        private Panel buttonPanel;
        private Panel contentPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private TableLayoutPanel contentTLP;
        private Panel markPanel;

        public string FileType
        {
            get { return this.__FileType; }
        }

        #region 用户界面生命周期 Lifecycle

        public void RenderUI()
        {
            this.PageControl.Dock = DockStyle.Fill;
            // Forwards whatever the caller put on the form's Tag before showing it, so the control
            // receives the caller's data.
            this.PageControl.Tag = this.Tag;
            this.markPanel.Controls.Add(this.PageControl);
        }

        public void CloseUI()
        {
            this.PageControl.CloseUI();
            // Runs from FormClosing, so the hosted control is shut down every time the dialog
            // closes.
            this.PageControl = null;
        }

        #endregion

        #region 用户界面事件 Events

        private void MBSCSVFileTypeForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void MBSCSVFileTypeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        #endregion

        public MBSCSVFileTypeForm()
        {
            this.InitializeComponent();
        }

        #region 窗口事件 Events

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, which raises FormClosing and so
            // CloseUI.
            this.DialogResult = DialogResult.Cancel;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                this.__FileType = this.PageControl.FileType;

                // A null or "" file type gives DialogResult.No rather than Cancel, so the caller
                // can tell "confirmed with no choice" apart from "cancelled".
                if (this.__FileType != null && this.__FileType.Length > 0)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.No;
                }

                this.ShieldEvent = false;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSCSVFileTypeForm));
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.markPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentTLP);
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // MBSCSVFileTypeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "MBSCSVFileTypeForm";
            this.FormClosing += new FormClosingEventHandler(this.MBSCSVFileTypeForm_FormClosing);
            this.Load += new EventHandler(this.MBSCSVFileTypeForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

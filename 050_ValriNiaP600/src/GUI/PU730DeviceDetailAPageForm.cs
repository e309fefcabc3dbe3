/*
 * Hosts a device's detail pages as tabs in a form and builds each page only when its tab is first
 * shown. On Load, RenderUI pushes the form onto the shared GUIStack and removes the activation tab
 * for UserRole 4 or higher. Shown builds the tab selected at start, and SelectedIndexChanged
 * builds each tab picked later; both hand the page the JToken from the form's Tag before rendering
 * it. On FormClosing, CloseUI pops the GUIStack and closes every page.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Mimevan.Tools;
using TorvoLin;
using System.Collections.Concurrent;
using System.Xml.Linq;
using NLog;
using ValriNia.P600.GUI;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false), AppUI(Name = "PU730DeviceDetailAPageForm", Type = typeof(PU730DeviceDetailAPageForm))]
    public class PU730DeviceDetailAPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A value of 4 or more hides the activation tab.
        /// </summary>
        [AppResource("UserRole")]
        public int UserRole;
        /// <summary>
        /// Pushed in RenderUI and popped in CloseUI. It is cleared after popping, so a repeated
        /// CloseUI pops only once.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// These are the tabs' content controls, supplied through AppResource. Each one is rendered
        /// and added to its tab the first time that tab is selected.
        /// </summary>
        [AppResource("PU730DeviceDetailAPageControl")]
        public PU730DeviceDetailAPageControl DeviceDetailPageControl;
        [AppResource("PU730ETHAPageControl")]
        public PU730ETHAPageControl ETHPageControl;
        [AppResource("PU730UpdateFirmwarePageControl")]
        public PU730UpdateFirmwarePageControl FirmwarePageControl;
        [AppResource("PU730DeviceControlAPageControl")]
        public PU730DeviceControlAPageControl DeviceControlPageControl;
        [AppResource("PU730DeviceActiveAPageControl")]
        public PU730DeviceActiveAPageControl DeviceActivePageControl;

        /// <summary>
        /// Guard shared by SelectedIndexChanged and Shown. While one of them is building a page, a
        /// nested call to either handler is skipped, so a page's own RenderUI cannot start another
        /// build.
        /// </summary>
        private bool ShieldEvent = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage registerTabPage;
        private System.Windows.Forms.TabPage deviceDetailTP;
        private System.Windows.Forms.TabPage ethTP;
        private System.Windows.Forms.TabPage firmwareTP;
        private System.Windows.Forms.TabPage deviceControlTP;
        private System.Windows.Forms.TabPage activationTP;

        public void RenderUI()
        {
            // This push must pair with the Pop in CloseUI.
            GUIStack.Push(this);

            // Removing the page detaches it, so it can no longer be selected and its control is
            // never built. It is the last of the five tabs, so the selected index 0 stays the
            // same.
            if (UserRole >= 4)
            {
                this.tabControl.Controls.Remove(this.activationTP);
            }

        }

        public void CloseUI()
        {
            // The GUIStack is popped before the pages close. Nulling each reference means no pop
            // or close is repeated on a second call.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            if (DeviceDetailPageControl != null)
            {
                DeviceDetailPageControl.CloseUI();
                DeviceDetailPageControl = null;
            }
            if (ETHPageControl != null)
            {
                ETHPageControl.CloseUI();
                ETHPageControl = null;
            }

            if (FirmwarePageControl != null)
            {
                FirmwarePageControl.CloseUI();
                FirmwarePageControl = null;
            }

            if (DeviceControlPageControl != null)
            {
                DeviceControlPageControl.CloseUI();
                DeviceControlPageControl = null;
            }
            if (DeviceActivePageControl != null)
            {
                DeviceActivePageControl.CloseUI();
                DeviceActivePageControl = null;
            }
        }

        public PU730DeviceDetailAPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the newly selected tab's page the first time it is chosen. On later selections
        /// the page is already found in TP.Controls, so nothing happens.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;
                // With no JToken in Tag no page is built, but the guard is still reset below.
                JToken Param = Tag as JToken;
                if (Param != null)
                {
                    int SelectedIndex = this.tabControl.SelectedIndex;
                    TabPage TP = null;
                    // SelectedIndex is -1 when no tab is selected, which leaves TP null and skips
                    // every branch.
                    if (SelectedIndex >= 0)
                    {
                        TP = this.tabControl.TabPages[SelectedIndex];
                    }
                    if (TP == null)
                    {
                    }
                    else if (TP == this.deviceDetailTP)
                    {
                        // Tag is set before RenderUI so the page sees its parameter. Layout is
                        // suspended while adding, and ResumeLayout(true) applies Dock Fill at
                        // once.
                        if (!TP.Controls.Contains(DeviceDetailPageControl))
                        {
                            this.DeviceDetailPageControl.Tag = Param;
                            this.DeviceDetailPageControl.RenderUI();
                            this.DeviceDetailPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceDetailPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceDetailPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.ethTP)
                    {
                        if (!TP.Controls.Contains(ETHPageControl))
                        {
                            this.ETHPageControl.Tag = Param;
                            this.ETHPageControl.RenderUI();
                            this.ETHPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.ETHPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(ETHPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.firmwareTP)
                    {
                        if (!TP.Controls.Contains(FirmwarePageControl))
                        {
                            this.FirmwarePageControl.Tag = Param;
                            this.FirmwarePageControl.RenderUI();
                            this.FirmwarePageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.FirmwarePageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(FirmwarePageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.deviceControlTP)
                    {
                        if (!TP.Controls.Contains(DeviceControlPageControl))
                        {
                            this.DeviceControlPageControl.Tag = Param;
                            this.DeviceControlPageControl.RenderUI();
                            this.DeviceControlPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceControlPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceControlPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.activationTP)
                    {
                        if (!TP.Controls.Contains(DeviceActivePageControl))
                        {
                            this.DeviceActivePageControl.Tag = Param;
                            this.DeviceActivePageControl.RenderUI();
                            this.DeviceActivePageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceActivePageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceActivePageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else
                    {
                        // Logs an error for any selected page not matched above.
                        log.Error("无法识别的TAB页");
                    }
                }
                // The guard is reset after the build so the next selection is handled.
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Load comes before Shown, so the set of tabs is final before any page is built.
        /// </summary>
        private void PU730DeviceDetailAPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Closing the form also closes every page and pops the GUIStack.
        /// </summary>
        private void PU730DeviceDetailAPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// This handler is needed because SelectedIndex = 0 is set in InitializeComponent before
        /// the change handler is attached, so the first selection raises no event. It builds
        /// whichever tab is selected when the form first appears. For example, opening the form
        /// builds only the device detail page; the eth page is built when its tab is clicked.
        /// </summary>
        private void PU730DeviceDetailAPageForm_Shown(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                this.ShieldEvent = true;
                JToken Param = Tag as JToken;
                if (Param != null)
                {
                    // SelectedTab is null when the control has no tabs, which skips every branch.
                    TabPage TP = this.tabControl.SelectedTab;
                    if (TP == null)
                    {
                    }
                    else if (TP == this.deviceDetailTP)
                    {
                        // These are the same build steps as in tabControl_SelectedIndexChanged; a
                        // change to a branch in one handler has to be repeated in the other.
                        if (!TP.Controls.Contains(DeviceDetailPageControl))
                        {
                            this.DeviceDetailPageControl.Tag = Param;
                            this.DeviceDetailPageControl.RenderUI();
                            this.DeviceDetailPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceDetailPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceDetailPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.ethTP)
                    {
                        if (!TP.Controls.Contains(ETHPageControl))
                        {
                            this.ETHPageControl.Tag = Param;
                            this.ETHPageControl.RenderUI();
                            this.ETHPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.ETHPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(ETHPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.firmwareTP)
                    {
                        if (!TP.Controls.Contains(FirmwarePageControl))
                        {
                            this.FirmwarePageControl.Tag = Param;
                            this.FirmwarePageControl.RenderUI();
                            this.FirmwarePageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.FirmwarePageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(FirmwarePageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.deviceControlTP)
                    {
                        if (!TP.Controls.Contains(DeviceControlPageControl))
                        {
                            this.DeviceControlPageControl.Tag = Param;
                            this.DeviceControlPageControl.RenderUI();
                            this.DeviceControlPageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceControlPageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceControlPageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else if (TP == this.activationTP)
                    {
                        if (!TP.Controls.Contains(DeviceActivePageControl))
                        {
                            this.DeviceActivePageControl.Tag = Param;
                            this.DeviceActivePageControl.RenderUI();
                            this.DeviceActivePageControl.Dock = DockStyle.Fill;
                            Padding tMargin = new Padding();
                            tMargin.All = 0;
                            this.DeviceActivePageControl.Margin = tMargin;
                            TP.SuspendLayout();
                            TP.Controls.Add(DeviceActivePageControl);
                            TP.ResumeLayout(true);
                        }
                    }
                    else
                    {
                        log.Error("无法识别的TAB页");
                    }
                }
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Only designer components are disposed here; the page controls are closed by CloseUI on
        /// FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tabs are added in the order detail, eth, firmware, device control, activation. Text,
        /// size and placement come from the form's resources. The change handler is attached after
        /// SelectedIndex = 0, so that first selection raises no event.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU730DeviceDetailAPageForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.deviceDetailTP = new System.Windows.Forms.TabPage();
            this.ethTP = new System.Windows.Forms.TabPage();
            this.firmwareTP = new System.Windows.Forms.TabPage();
            this.deviceControlTP = new System.Windows.Forms.TabPage();
            this.activationTP = new System.Windows.Forms.TabPage();
            this.registerTabPage = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.deviceDetailTP);
            this.tabControl.Controls.Add(this.ethTP);
            this.tabControl.Controls.Add(this.firmwareTP);
            this.tabControl.Controls.Add(this.deviceControlTP);
            this.tabControl.Controls.Add(this.activationTP);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // deviceDetailTP
            // 
            resources.ApplyResources(this.deviceDetailTP, "deviceDetailTP");
            this.deviceDetailTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.deviceDetailTP.Name = "deviceDetailTP";
            // 
            // ethTP
            // 
            resources.ApplyResources(this.ethTP, "ethTP");
            this.ethTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.ethTP.Name = "ethTP";
            // 
            // firmwareTP
            // 
            resources.ApplyResources(this.firmwareTP, "firmwareTP");
            this.firmwareTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.firmwareTP.Name = "firmwareTP";
            // 
            // deviceControlTP
            // 
            resources.ApplyResources(this.deviceControlTP, "deviceControlTP");
            this.deviceControlTP.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.deviceControlTP.Name = "deviceControlTP";
            // 
            // activationTP
            // 
            resources.ApplyResources(this.activationTP, "activationTP");
            this.activationTP.Name = "activationTP";
            this.activationTP.UseVisualStyleBackColor = true;
            // 
            // registerTabPage
            // 
            resources.ApplyResources(this.registerTabPage, "registerTabPage");
            this.registerTabPage.Name = "registerTabPage";
            this.registerTabPage.UseVisualStyleBackColor = true;
            // 
            // PU730DeviceDetailAPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = "PU730DeviceDetailAPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PU730DeviceDetailAPageForm_FormClosing);
            this.Load += new System.EventHandler(this.PU730DeviceDetailAPageForm_Load);
            this.Shown += new System.EventHandler(this.PU730DeviceDetailAPageForm_Shown);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows one device's details as a tabbed form whose page controls are rendered lazily, so nothing
 * is attached to a tab until it is first shown. Load calls RenderUI, which pushes the form onto
 * GUIStack and may drop the activation tab. Shown fills the tab that starts selected, and
 * SelectedIndexChanged fills each tab the first time the user opens it; both pass the form's
 * JToken Tag to the page control, render it and dock it into the tab, sharing the ShieldEvent flag
 * so that neither runs inside the other. FormClosing calls CloseUI, which pops the stack and
 * closes every page control.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CI610DeviceDetailAPageForm", Type = typeof(CI610DeviceDetailAPageForm))]
    public partial class CI610DeviceDetailAPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// RenderUI reads this value, and 4 or higher hides the activation tab. The
        /// AppResource-marked fields below are never assigned here except to null in CloseUI, so
        /// they must be set before the form loads.
        /// </summary>
        [AppResource("UserRole")] public int UserRole;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        [AppResource("CI610DeviceDetailAPageControl")] public CI610DeviceDetailAPageControl DeviceDetailPageControl;
        [AppResource("CI610ETHAPageControl")] public CI610ETHAPageControl ETHPageControl;
        [AppResource("ModBusIOAPageControl")] public ModBusIOAPageControl ModBusIOPageControl;
        [AppResource("CI610UpdateFirmwarePageControl")] public CI610UpdateFirmwarePageControl FirmwarePageControl;
        [AppResource("CI610DeviceControlAPageControl")] public CI610DeviceControlAPageControl DeviceControlPageControl;
        [AppResource("CI610DeviceActiveAPageControl")] public CI610DeviceActiveAPageControl DeviceActivePageControl;

        /// <summary>
        /// Re-entry guard shared by the two tab-filling handlers: while it is true, further calls
        /// to either do nothing. It is set before any page control is rendered and cleared only at
        /// the end of the handler.
        /// </summary>
        private bool ShieldEvent = false;
        public void RenderUI()
        {
            // Pushed here on load and popped in CloseUI, so each open form holds one stack entry
            // for its lifetime.
            GUIStack.Push(this);

            // Once the page is removed, neither fill handler can reach it, so
            // DeviceActivePageControl is not rendered for such roles, though CloseUI still closes
            // it.
            if (UserRole >= 4)
                tabControl.Controls.Remove(activationTP);
        }

        public void CloseUI()
        {
            // GUIStack is nulled after Pop so that a second CloseUI does not pop another entry;
            // the same null-and-skip pattern closes each page control at most once.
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
            if (ModBusIOPageControl != null)
            {
                ModBusIOPageControl.CloseUI();
                ModBusIOPageControl = null;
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
            // Closed even when its tab was removed for the user's role or never opened, because
            // the field is still set.
            if (DeviceActivePageControl != null)
            {
                DeviceActivePageControl.CloseUI();
                DeviceActivePageControl = null;
            }
        }

        public CI610DeviceDetailAPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the newly selected tab on its first visit. A tab that already holds its page
        /// control is skipped, so each page control is rendered once per form, and revisiting a tab
        /// only shows the existing control. Without a JToken Tag nothing is filled.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                if (this.Tag is JToken jtk)
                {
                    // SelectedIndex is -1 when no tab is selected, hence the check before indexing
                    // TabPages.
                    int idx = tabControl.SelectedIndex;
                    if (idx >= 0)
                    {
                        TabPage tb = tabControl.TabPages[idx];
                        if (tb != null)
                        {
                            // Pages are matched by reference, not by index, so the branches stay
                            // correct after RenderUI removes activationTP and the later indices
                            // shift.
                            if (tb == deviceDetailTP)
                            {
                                if (!tb.Controls.Contains(DeviceDetailPageControl))
                                {
                                    // Tag is set before RenderUI so the page control renders from
                                    // this device's token, and docking with zero margin makes it
                                    // fill the tab. SuspendLayout/ResumeLayout(true) lays the tab
                                    // out once, after the add.
                                    DeviceDetailPageControl.Tag = jtk;
                                    DeviceDetailPageControl.RenderUI();
                                    DeviceDetailPageControl.Dock = DockStyle.Fill;
                                    DeviceDetailPageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(DeviceDetailPageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else if (tb == this.ethTP)
                            {
                                // The ETH, Modbus, firmware, control and activation branches
                                // repeat the same attach steps, each with its own control and tab.
                                if (!tb.Controls.Contains(this.ETHPageControl))
                                {
                                    ETHPageControl.Tag = jtk;
                                    ETHPageControl.RenderUI();
                                    ETHPageControl.Dock = DockStyle.Fill;
                                    ETHPageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(this.ETHPageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else if (tb == modbusIOTP)
                            {
                                if (!tb.Controls.Contains(this.ModBusIOPageControl))
                                {
                                    ModBusIOPageControl.Tag = jtk;
                                    ModBusIOPageControl.RenderUI();
                                    ModBusIOPageControl.Dock = DockStyle.Fill;
                                    ModBusIOPageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(this.ModBusIOPageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else if (tb == firmwareTP)
                            {
                                if (!tb.Controls.Contains(this.FirmwarePageControl))
                                {
                                    FirmwarePageControl.Tag = jtk;
                                    FirmwarePageControl.RenderUI();
                                    FirmwarePageControl.Dock = DockStyle.Fill;
                                    FirmwarePageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(this.FirmwarePageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else if (tb == deviceControlTP)
                            {
                                if (!tb.Controls.Contains(this.DeviceControlPageControl))
                                {
                                    DeviceControlPageControl.Tag = jtk;
                                    DeviceControlPageControl.RenderUI();
                                    DeviceControlPageControl.Dock = DockStyle.Fill;
                                    DeviceControlPageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(this.DeviceControlPageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else if (tb == this.activationTP)
                            {
                                if (!tb.Controls.Contains(this.DeviceActivePageControl))
                                {
                                    DeviceActivePageControl.Tag = jtk;
                                    DeviceActivePageControl.RenderUI();
                                    DeviceActivePageControl.Dock = DockStyle.Fill;
                                    DeviceActivePageControl.Margin = new Padding() { All = 0 };
                                    tb.SuspendLayout();
                                    tb.Controls.Add(this.DeviceActivePageControl);
                                    tb.ResumeLayout(true);
                                }
                            }
                            else
                            {
                                // Reached for any selected page not matched above; it is only
                                // logged and nothing is attached.
                                log.Error("无法识别的TAB页");
                            }
                        }
                    }
                }
                // Cleared here so the next tab change is handled.
                ShieldEvent = false;
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs RenderUI before the form is shown, so the stack push and any tab removal happen
        /// before Shown fills the first tab.
        /// </summary>
        private void CI610DeviceDetailAPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Releases the stack entry and all page controls when the form starts closing.
        /// </summary>
        private void CI610DeviceDetailAPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Fills the tab selected when the form first appears. The designer sets SelectedIndex to 0
        /// before SelectedIndexChanged is hooked, so the starting tab needs this separate fill. The
        /// method reads SelectedTab directly and otherwise mirrors the SelectedIndexChanged
        /// branches, so a change to one branch must be copied to the other.
        /// </summary>
        private void CI610DeviceDetailAPageForm_Shown(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                if (this.Tag is JToken jtk)
                {
                    // SelectedTab is null when the control has no pages.
                    TabPage tb = tabControl.SelectedTab;
                    if (tb != null)
                    {
                        if (tb == deviceDetailTP)
                        {
                            if (!tb.Controls.Contains(DeviceDetailPageControl))
                            {
                                DeviceDetailPageControl.Tag = jtk;
                                DeviceDetailPageControl.RenderUI();
                                DeviceDetailPageControl.Dock = DockStyle.Fill;
                                DeviceDetailPageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(DeviceDetailPageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else if (tb == ethTP)
                        {
                            if (!tb.Controls.Contains(ETHPageControl))
                            {
                                ETHPageControl.Tag = jtk;
                                ETHPageControl.RenderUI();
                                ETHPageControl.Dock = DockStyle.Fill;
                                ETHPageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(ETHPageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else if (tb == modbusIOTP)
                        {
                            if (!tb.Controls.Contains(ModBusIOPageControl))
                            {
                                ModBusIOPageControl.Tag = jtk;
                                ModBusIOPageControl.RenderUI();
                                ModBusIOPageControl.Dock = DockStyle.Fill;
                                ModBusIOPageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(ModBusIOPageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else if (tb == firmwareTP)
                        {
                            if (!tb.Controls.Contains(FirmwarePageControl))
                            {
                                FirmwarePageControl.Tag = jtk;
                                FirmwarePageControl.RenderUI();
                                FirmwarePageControl.Dock = DockStyle.Fill;
                                FirmwarePageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(FirmwarePageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else if (tb == deviceControlTP)
                        {
                            if (!tb.Controls.Contains(DeviceControlPageControl))
                            {
                                DeviceControlPageControl.Tag = jtk;
                                DeviceControlPageControl.RenderUI();
                                DeviceControlPageControl.Dock = DockStyle.Fill;
                                DeviceControlPageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(DeviceControlPageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else if (tb == activationTP)
                        {
                            if (!tb.Controls.Contains(DeviceActivePageControl))
                            {
                                DeviceActivePageControl.Tag = jtk;
                                DeviceActivePageControl.RenderUI();
                                DeviceActivePageControl.Dock = DockStyle.Fill;
                                DeviceActivePageControl.Margin = new Padding() { All = 0 };
                                tb.SuspendLayout();
                                tb.Controls.Add(DeviceActivePageControl);
                                tb.ResumeLayout(true);
                            }
                        }
                        else
                        {
                            // Only logged; nothing is attached to the unmatched tab.
                            log.Error("无法识别的TAB页");
                        }
                    }
                }
                // Cleared so that the first later tab change is not ignored.
                ShieldEvent = false;
            }
        }
    }
}

/*
 * Stacks three child pages (device log, restart and reset) in one column and hands each the same
 * JToken parameter, taken from this control's Tag. The parent sets Tag and then calls RenderUI,
 * which renders each child and docks it into its own panel. CloseUI later closes each child and
 * drops the reference to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false), AppUI(Name = "PU730DeviceControlAPageControl", Type = typeof(PU730DeviceControlAPageControl))]
    public class PU730DeviceControlAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The child pages are supplied through AppResource; the shown code only reads them or sets
        /// them to null.
        /// </summary>
        [AppResource("PU730DeviceLogPageControl")]
        public PU730DeviceLogPageControl DeviceLogPageControl;
        [AppResource("PU730RestartDevicePageControl")]
        public PU730RestartDevicePageControl RestartDevicePageControl;
        [AppResource("PU730ResetDevicePageControl")]
        public PU730ResetDevicePageControl ResetDevicePageControl;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel deviceLogPanel;
        private System.Windows.Forms.Panel restartPanel;
        private System.Windows.Forms.Panel resetPanel;


        public void RenderUI()
        {
            // Without a JToken in Tag nothing is rendered and all three panels stay empty.
            JToken Param = Tag as JToken;
            if (Param == null)
            {
                return;
            }
            // Tag is set before the child's RenderUI so the child can read its parameter there;
            // the child is then filled into its panel with no margin.
            this.DeviceLogPageControl.Tag = Param;
            this.DeviceLogPageControl.RenderUI();
            this.DeviceLogPageControl.Dock = DockStyle.Fill;
            Padding tMargin = new Padding();
            tMargin.All = 0;
            this.DeviceLogPageControl.Margin = tMargin;
            deviceLogPanel.Controls.Add(DeviceLogPageControl);


            this.RestartDevicePageControl.Tag = Param;
            this.RestartDevicePageControl.RenderUI();
            this.RestartDevicePageControl.Dock = DockStyle.Fill;
            Padding tMargin2 = new Padding();
            tMargin2.All = 0;
            this.RestartDevicePageControl.Margin = tMargin2;
            restartPanel.Controls.Add(RestartDevicePageControl);


            this.ResetDevicePageControl.Tag = Param;
            this.ResetDevicePageControl.RenderUI();
            this.ResetDevicePageControl.Dock = DockStyle.Fill;
            Padding tMargin3 = new Padding();
            tMargin3.All = 0;
            this.ResetDevicePageControl.Margin = tMargin3;
            resetPanel.Controls.Add(ResetDevicePageControl);
        }

        public void CloseUI()
        {
            // Each child is closed at most once, because its reference is cleared afterwards; a
            // second CloseUI does nothing.
            if (DeviceLogPageControl != null)
            {
                DeviceLogPageControl.CloseUI();
                DeviceLogPageControl = null;
            }

            if (RestartDevicePageControl != null)
            {
                RestartDevicePageControl.CloseUI();
                RestartDevicePageControl = null;
            }
            
            if (ResetDevicePageControl != null)
            {
                ResetDevicePageControl.CloseUI();
                ResetDevicePageControl = null;
            }
        }

        public PU730DeviceControlAPageControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Seven rows: 10 px spacers separate the log panel (row 1, 45 px) from the restart and
        /// reset panels (rows 3 and 5, 130 px each). 10+45+10+130+10+130 = 335, so in the 345 px
        /// control the percent row gets the last 10 px, and the panels start at y = 10, 65 and 205.
        /// </summary>
        private void InitializeComponent()
        {
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deviceLogPanel = new System.Windows.Forms.Panel();
            this.restartPanel = new System.Windows.Forms.Panel();
            this.resetPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            this.centerTLP.ColumnCount = 1;
            this.centerTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.centerTLP.Controls.Add(this.deviceLogPanel, 0, 1);
            this.centerTLP.Controls.Add(this.restartPanel, 0, 3);
            this.centerTLP.Controls.Add(this.resetPanel, 0, 5);
            this.centerTLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerTLP.Location = new System.Drawing.Point(0, 0);
            this.centerTLP.Name = "centerTLP";
            this.centerTLP.RowCount = 7;
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.centerTLP.Size = new System.Drawing.Size(400, 345);
            this.centerTLP.TabIndex = 0;
            // 
            // deviceLogPanel
            // 
            this.deviceLogPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceLogPanel.Location = new System.Drawing.Point(0, 10);
            this.deviceLogPanel.Margin = new System.Windows.Forms.Padding(0);
            this.deviceLogPanel.Name = "deviceLogPanel";
            this.deviceLogPanel.Size = new System.Drawing.Size(400, 45);
            this.deviceLogPanel.TabIndex = 0;
            // 
            // restartPanel
            // 
            this.restartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.restartPanel.Location = new System.Drawing.Point(0, 65);
            this.restartPanel.Margin = new System.Windows.Forms.Padding(0);
            this.restartPanel.Name = "restartPanel";
            this.restartPanel.Size = new System.Drawing.Size(400, 130);
            this.restartPanel.TabIndex = 1;
            // 
            // resetPanel
            // 
            this.resetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resetPanel.Location = new System.Drawing.Point(0, 205);
            this.resetPanel.Margin = new System.Windows.Forms.Padding(0);
            this.resetPanel.Name = "resetPanel";
            this.resetPanel.Size = new System.Drawing.Size(400, 130);
            this.resetPanel.TabIndex = 2;
            // 
            // PU730DeviceControlAPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU730DeviceControlAPageControl";
            this.Size = new System.Drawing.Size(400, 345);
            this.centerTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

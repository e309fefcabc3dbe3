/*
 * Dialog that edits an existing PLC device, which is passed in Tag as JSON. On Load it puts either
 * the Modbus page control or the generic PLC page control into the fill panel, chosen by the
 * device's Brand, and hands that control the same token. OK asks the same control to check its
 * input and sends the result to the business module. The dialog closes only when that request
 * succeeded; Cancel just closes it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.GUI;
using System;
using System.Windows.Forms;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// 修改P500PLC设备窗体: the device (Tag) in the editor of its brand, as P500AddPLCDevicePageForm
    /// shows it; OK sends the checked device to /Business/P500PLC/UpdateDevice.
    /// </summary>
    [AppUI(Name = "P500UpdatePLCDevicePageForm", Type = typeof(P500UpdatePLCDevicePageForm))]
    public class P500UpdatePLCDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("UpdatePLCDevicePageControl")]
        public UpdatePLCDevicePageControl PLCPageControl;
        [AppResource("UpdateModbusDevicePageControl")]
        public UpdateModbusDevicePageControl ModbusPageControl;
        /// <summary>
        /// Holds the chosen page control; it is cleared on every render, so only one control is
        /// ever inside.
        /// </summary>
        private readonly Panel markPanel = new Panel { Dock = DockStyle.Fill };

        public P500UpdatePLCDevicePageForm()
        {
            Size = new System.Drawing.Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;
            Button okBtn = new Button { Text = "OK", Dock = DockStyle.Right };
            Button cancelBtn = new Button { Text = "Cancel", Dock = DockStyle.Right };
            Panel buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttonPanel.Controls.AddRange(new Control[] { okBtn, cancelBtn });
            // The fill panel is added before the bottom-docked button panel. WinForms docks
            // later-added controls first, so the buttons keep their strip and the fill panel takes
            // the rest.
            Controls.Add(markPanel);
            Controls.Add(buttonPanel);
            okBtn.Click += okBtn_Click;
            cancelBtn.Click += (sender, e) => Close();
            // Rendering runs on Load, so Tag must be assigned before the form is shown.
            Load += (sender, e) => RenderUI();
        }

        private bool IsModbus
        {
            // Brand must equal "Modbus" exactly. A missing Brand, any other brand or a Tag that is
            // not a JToken selects the generic PLC control.
            get { return (Tag as JToken)?.Value<string>("Brand") == "Modbus"; }
        }

        public void RenderUI()
        {
            JToken device = Tag as JToken;
            markPanel.Controls.Clear();
            if (device != null)
            {
                // For example, a Tag with Brand "Modbus" shows ModbusPageControl, and any other
                // brand shows PLCPageControl.
                UserControl pageControl = IsModbus ? (UserControl)ModbusPageControl : PLCPageControl;
                pageControl.Tag = device;
                pageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(pageControl);
            }
        }

        public void CloseUI()
        {
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Nothing happens while Tag holds no JToken.
            if (Tag is JToken)
            {
                // IsModbus is used again here, so the control that checks the input is the same
                // one RenderUI showed.
                JToken device = IsModbus ? ModbusPageControl.CheckDevice() : PLCPageControl.CheckDevice();
                // A null from CheckDevice stops here: no request is sent and the form stays open.
                if (device != null)
                {
                    // Set only inside the success callback, so the Close below happens only if
                    // that callback has run by the time Request returns.
                    bool updated = false;
                    ServerClient.CreateRequest("/Business/P500PLC/UpdateDevice", device)
                        .Success(_ => { log.Debug("业务模块成功修改P500PLC设备"); updated = true; })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功修改P500PLC设备");
                            MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${PLC.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        })
                        .Request();
                    // On failure the form stays open with the edits, and the user is told.
                    if (updated)
                        Close();
                }
            }
        }
    }
}

/*
 * Validates the page control's fields and keeps the proposed device name in step with the selected
 * position. CheckDevice reads the inputs in a fixed order. On the first missing one it shows a
 * warning and returns false; otherwise it builds a new JObject with the seven device fields and
 * returns true. positionCBB_SelectedIndexChanged proposes "Slave_" plus the zero-padded position
 * name. It replaces the text box only when the box still holds the last proposal kept in OldName.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System.Data;

namespace PelmeDor.P700.GUI
{
    public partial class CI710SlaveDevicePageControl : IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>检查设备数据</summary>
        /// <param name="deviceJToken">返回的设备数据</param>
        public bool CheckDevice(out JToken deviceJToken)
        {
            deviceJToken = null;
            //提示信息
            string tipMsg = null;

            string deviceName = this.deviceNameTB.Text;
            DataRowView selectedPosition = this.positionCBB.SelectedItem as DataRowView;
            string protocol = this.protocolCBB.SelectedValue as string;
            string rate = this.rateTB.Text.Trim();
            string timeout = this.timeoutTB.Text.Trim();
            string addrType = this.addrTypeCBB.SelectedItem as string;
            // Fields are checked in the order name, position, protocol, rate, timeout, address
            // type, and only the first missing one is reported.
            if (string.IsNullOrEmpty(deviceName))
            {
                tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.DeviceNameNULL}");
            }
            else
            {
                // A name longer than 50 characters is cut to its first 50 rather than rejected.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }
                if (selectedPosition == null)
                {
                    tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.PositionNULL}");
                }
                else
                {
                    // The position row's Value column supplies the id and its Name column the
                    // display name, matching how RenderUI builds the table.
                    string positionId = selectedPosition["Value"] as string;
                    string positionName = selectedPosition["Name"] as string;
                    if (string.IsNullOrEmpty(protocol))
                    {
                        tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.ProtocolNULL}");
                    }
                    else if (string.IsNullOrEmpty(rate))
                    {
                        tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.RateNULL}");
                    }
                    else if (string.IsNullOrEmpty(timeout))
                    {
                        tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.TimeoutNULL}");
                    }
                    else if (string.IsNullOrEmpty(addrType))
                    {
                        tipMsg = this.LanguageHelper.Translate("${P700.GUI.Slave.AddrTypeNULL}");
                    }
                    else
                    {
                        deviceJToken = new JObject();
                        deviceJToken["Name"] = deviceName;
                        deviceJToken["PositionId"] = positionId;
                        deviceJToken["PositionName"] = positionName;
                        deviceJToken["Protocol"] = protocol;
                        // Rate and timeout are stored as the trimmed text and are not parsed as
                        // numbers.
                        deviceJToken["ScanRate"] = rate;
                        deviceJToken["TCPTimeout"] = timeout;
                        deviceJToken["AddrType"] = addrType;
                    }
                }
            }
            log.Debug("检查完成");
            // tipMsg stays null only when every field was present, so a true result means
            // deviceJToken has been set.
            if (string.IsNullOrEmpty(tipMsg))
            {
                return true;
            }
            else
            {
                MessageBox.Show(this, tipMsg, this.LanguageHelper.Translate("${P700.MessageType.Warning}"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void CI710SlaveDevicePageControl_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// 设备位置被改变
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataRowView selectedPosition = this.positionCBB.SelectedItem as DataRowView;
                if (selectedPosition != null)
                {
                    string positionName = selectedPosition["Name"] as string;
                    // PadLeft turns position "3" into "Slave_03" and leaves "12" as "Slave_12".
                    string currentName = "Slave_" + positionName.PadLeft(2, '0');
                    string inputName = this.deviceNameTB.Text;
                    // A name the user has edited no longer matches OldName and is kept, but
                    // OldName still moves to the new proposal. Example: with OldName and text both
                    // "Slave_03", choosing position 4 sets both to "Slave_04". With text "Pump",
                    // the text stays and only OldName becomes "Slave_04".
                    if (inputName == this.OldName)
                    {
                        this.deviceNameTB.Text = currentName;
                        this.OldName = currentName;
                    }
                    else
                    {
                        this.OldName = currentName;
                    }
                }
                this.ShieldEvent = false;
            }
        }
    }
}

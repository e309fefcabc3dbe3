/*
 * Collects the inputs for a new ModBus PLC device under the node held in Tag and submits them. On
 * Load, RenderUI fetches the position list for that node and the address-type list through the
 * server client. It binds each list to a combo box through a two-column Name/Value table and
 * derives a default device name from the first position. Changing the position keeps that default
 * in step unless the user has typed their own name, which is tracked through OldName. Save runs
 * Check, which validates the inputs and builds the JSON payload, then posts it and closes on
 * success.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUIAttribute(Name = "AddModBusPLCDevicePageForm", Type = typeof(AddModBusPLCDevicePageForm))]
    public partial class AddModBusPLCDevicePageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both injected references are used without null checks, ServerClient from Load onward and
        /// LanguageHelper in Check, so they must be set before the form is shown; CloseUI clears
        /// them on closing.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 设备名称旧值
        /// </summary>
        private string OldName;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // Held for the whole render, so saveBtn_Click ignores clicks until the lists are
            // filled.
            this.ShieldEvent = true;
            // Unbinding both lists first means a re-render whose fetch fails leaves the box empty
            // instead of showing stale rows, and Check then reports the missing selection.
            this.positionCBB.DataSource = null;
            this.addrTypeCBB.DataSource = null;
            this.changedCB.Checked = false;
            // Without a JToken in Tag nothing is fetched or filled; its Id is the parent the
            // positions are listed for and the new device is added under.
            if (this.Tag is JToken nodeInfo)
            {
                string parentId = nodeInfo.Value<string>("Id");
                log.Debug("调用配置模块获取PLC设备位置列表");
                JArray positionJArray = null;
                ServerClient.CreateRequest("/ModBus/PLC/Position/GetPositionList", parentId)
                    .Success((Object positionListObject) =>
                {
                    log.Debug("配置模块成功获取PLC设备位置列表");
                    positionJArray = positionListObject as JArray;
                })
                    .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取PLC设备位置列表");
                })
                    .Request();
                // The array is read right after Request returns, so it is used only if the Success
                // callback has already stored it; on an error or an empty array the box stays
                // unbound.
                if (positionJArray != null && positionJArray.Count > 0)
                {
                    // Columns added by name are string typed, so the box shows Name while
                    // SelectedValue yields the position Id as a string.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Name");
                    dt.Columns.Add("Value");
                    foreach (JToken positionObject in positionJArray)
                    {
                        string positionName = positionObject.Value<string>("Name");
                        string positionId = positionObject.Value<string>("Id");
                        DataRow row = dt.NewRow();
                        row["Name"] = positionName;
                        row["Value"] = positionId;
                        dt.Rows.Add(row);
                    }
                    this.positionCBB.DisplayMember = "Name";
                    this.positionCBB.ValueMember = "Value";
                    this.positionCBB.DataSource = dt;
                    // Binding and selecting can raise positionCBB_SelectedIndexChanged; the naming
                    // block below sets the text and OldName afterwards, so the result does not
                    // depend on that handler.
                    this.positionCBB.SelectedIndex = 0;
                }
                log.Debug("调用配置模块获取MODBUS地址类型列表");
                JArray addrTypeJArray = null;
                ServerClient.CreateRequest("/ModBus/AddrType/GetAddrTypeList", null)
                    .Success((Object addrTypeListObject) =>
                {
                    log.Debug("配置模块成功获取MODBUS地址类型列表");
                    addrTypeJArray = addrTypeListObject as JArray;
                })
                    .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MODBUS地址类型列表");
                })
                    .Request();
                if (addrTypeJArray != null && addrTypeJArray.Count > 0)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Name");
                    dt.Columns.Add("Value");
                    foreach (JToken addrTypeObject in addrTypeJArray)
                    {
                        string addrTypeName = addrTypeObject.Value<string>("Name");
                        // Address types take their value from a Value field, not Id as positions
                        // do, and that string becomes AddrType in the payload.
                        string addrTypeId = addrTypeObject.Value<string>("Value");
                        DataRow row = dt.NewRow();
                        row["Name"] = addrTypeName;
                        row["Value"] = addrTypeId;
                        dt.Rows.Add(row);
                    }
                    this.addrTypeCBB.DisplayMember = "Name";
                    this.addrTypeCBB.ValueMember = "Value";
                    this.addrTypeCBB.DataSource = dt;
                    this.addrTypeCBB.SelectedIndex = 0;
                }
                // Seeds the default name from the first position, e.g. position Hall gives
                // Device_Hall, and records it in OldName so later position changes treat it as
                // untouched.
                if (this.positionCBB.SelectedItem is DataRowView drv)
                {
                    string positionName = drv["Name"] as string;
                    string deviceName = "Device_" + positionName;
                    this.deviceNameTB.Text = deviceName;
                    this.OldName = deviceName;
                }
            }
            this.ShieldEvent = false;
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        public AddModBusPLCDevicePageForm()
        {
            this.ShieldEvent = true;
            this.InitializeComponent();
            this.ShieldEvent = false;
        }

        /// <summary>
        /// 检查
        /// </summary>
        private JToken Check()
        {
            // All four texts are translated before any check, so LanguageHelper must still be set
            // even when the input is valid.
            string deviceNameNullMessage = this.LanguageHelper.Translate("${P700.GUI.PLC.ModBus.DeviceNameNULL}");
            string positionNullMessage = this.LanguageHelper.Translate("${P700.GUI.PLC.ModBus.PositionNULL}");
            string addrTypeNullMessage = this.LanguageHelper.Translate("${P700.GUI.PLC.ModBus.AddrTypeNULL}");
            string warningTitle = this.LanguageHelper.Translate("${P700.MessageType.Warning}");
            JToken data = null;
            string message = null;
            string deviceName = this.deviceNameTB.Text.Trim();
            DataRowView drv = this.positionCBB.SelectedItem as DataRowView;
            string addrType = this.addrTypeCBB.SelectedValue as string;
            string description = this.descriptionRTB.Text;
            // Checks run in the order name, position, address type, and only the first failure is
            // reported.
            if (string.IsNullOrEmpty(deviceName))
            {
                message = deviceNameNullMessage;
            }
            else
            {
                // Over-long names are cut rather than rejected: a 60-character name is sent as its
                // first 50 characters, while the text box keeps the full text.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }
                if (drv == null)
                {
                    message = positionNullMessage;
                }
                else if (string.IsNullOrEmpty(addrType))
                {
                    message = addrTypeNullMessage;
                }
                else if (this.Tag is JToken nodeInfo)
                {
                    // With all inputs valid but no JToken in Tag, both data and message stay null,
                    // so Check returns null without a dialog and nothing is sent.
                    string parentId = nodeInfo.Value<string>("Id");
                    data = new JObject();
                    data["ParentId"] = parentId;
                    data["Name"] = deviceName;
                    // PositionId and PositionName come from the same selected row, so they always
                    // describe the same position.
                    data["PositionId"] = drv["Value"] as string;
                    data["PositionName"] = drv["Name"] as string;
                    data["AddrType"] = addrType;
                    data["Changed"] = this.changedCB.Checked;
                    data["Description"] = description;
                }
            }
            if(string.IsNullOrEmpty(message))
            {
                return data;
            }
            else
            {
                MessageBox.Show(message, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        private void ModBusPLCDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void AddModBusPLCDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// Keeps the suggested name following the position. If the box still holds the last
        /// suggestion it is replaced; otherwise the user's text stays and only OldName moves. E.g.
        /// with Device_A shown and position B picked, the text becomes Device_B; with Pump1 typed,
        /// it stays Pump1 and OldName becomes Device_B.
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.positionCBB.SelectedItem is DataRowView drv)
            {
                string name = this.deviceNameTB.Text;
                // A DBNull name gives an empty string and a null one concatenates as empty, so the
                // suggestion is then just Device_.
                string positionName = drv["Name"]?.ToString();
                string deviceName = "Device_" + positionName;
                if (name == this.OldName)
                {
                    this.OldName = deviceName;
                    this.deviceNameTB.Text = deviceName;
                }
                else
                {
                    this.OldName = deviceName;
                }
            }
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Ignores clicks during a render or an earlier save; the flag is cleared once the
            // request call returns, whatever its outcome.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken data = this.Check();
                if (data != null)
                {
                    // The cursor is restored in both callbacks, but only success closes the form,
                    // so after an error the inputs stay for another try.
                    this.Cursor = Cursors.WaitCursor;
                    log.Debug("调用业务模块添加PLC设备");
                    this.ServerClient.CreateRequest("/Business/PLC/AddDevice", data)
                        .Success((Object _) =>
                    {
                        log.Debug("业务模块成功添加PLC设备");
                        this.Cursor = Cursors.Default;
                        this.Close();
                    })
                        .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加PLC设备");
                        this.Cursor = Cursors.Default;
                    })
                        .Request();
                }
                this.ShieldEvent = false;
            }
        }
    }
}

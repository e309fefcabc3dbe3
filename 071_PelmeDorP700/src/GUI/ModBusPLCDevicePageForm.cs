/*
 * Edits one PLC device held as a JToken in the form's Tag. RenderUI fills the controls from that
 * token and from two lists fetched through ServerClient: positions under the device's parent, and
 * address types. Choosing a position renames the device automatically unless the user has typed a
 * name of their own. Save runs Check, which validates the inputs and writes them back into the
 * same Tag token, then sends that token to the update endpoint and closes the form when the update
 * succeeds.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(
        Name = "ModBusPLCDevicePageForm",
        Type = typeof(ModBusPLCDevicePageForm)
    )]
    public partial class ModBusPLCDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Carries every server request on this form, so it must be set before the form loads and
        /// RenderUI runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True while the constructor or RenderUI runs, and while a save is in progress. Only
        /// saveBtn_Click reads it, so a second click during a save does nothing.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// The automatic name for the current position, "Device_" plus the position name. It tells
        /// the position handler whether the name box still holds the automatic name.
        /// </summary>
        private string OldName;


        public ModBusPLCDevicePageForm()
        {
            ShieldEvent = true;

            InitializeComponent();

            ShieldEvent = false;
        }

        /// <summary>加载UI</summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            // Clearing both DataSources first means repeated calls start from empty lists.
            positionCBB.DataSource = null;
            addrTypeCBB.DataSource = null;

            changedCB.Checked = false;

            // When Tag is not a JToken, the lists stay empty and the check box stays cleared.
            JToken jToken = Tag as JToken;
            if (jToken != null)
            {
                string name = jToken.Value<string>("Name");
                string positionName = jToken.Value<string>("PositionName");
                string positionId = jToken.Value<string>("PositionId");
                string parentId = jToken.Value<string>("ParentId");

                deviceNameTB.Text = name;
                // Seeded before the position list is bound, because binding can raise
                // SelectedIndexChanged. With PositionName "A1", OldName becomes "Device_A1".
                OldName = "Device_" + positionName;

                // 选择位置列表填充
                DataTable positionDataTable = new DataTable();
                positionDataTable.Columns.Add("Name");
                positionDataTable.Columns.Add("Value");
                // The device's current position always goes in row 0, ahead of the fetched list,
                // so index 0 below selects it.
                DataRow row0 = positionDataTable.NewRow();
                row0["Name"] = positionName;
                row0["Value"] = positionId;
                positionDataTable.Rows.Add(row0);

                log.Debug("调用配置模块获取PLC设备位置列表");
                JArray positionJArray = null;
                ServerClient.CreateRequest("/ModBus/PLC/Position/GetPositionList", parentId)
                    .Success(positionListObject => {
                        log.Debug("配置模块成功获取PLC设备位置列表");
                        positionJArray = positionListObject as JArray;
                    })
                    .Error(ex => {
                        log.Error(ex, "配置模块未能成功获取PLC设备位置列表");
                    })
                    .Request();
                // The array is read as soon as Request() returns. It holds data only if the
                // Success callback has run by then; otherwise only the current position is listed.
                if (positionJArray is not null && positionJArray.Count > 0)
                {
                    foreach (JToken item in positionJArray)
                    {
                        string itemName = item.Value<string>("Name");
                        string itemId = item.Value<string>("Id");
                        DataRow itemRow = positionDataTable.NewRow();
                        itemRow["Name"] = itemName;
                        itemRow["Value"] = itemId;
                        positionDataTable.Rows.Add(itemRow);
                    }
                }
                positionCBB.DisplayMember = "Name";
                positionCBB.ValueMember = "Value";
                positionCBB.DataSource = positionDataTable;
                positionCBB.SelectedIndex = 0;

                // 寄存器地址类型列表填充
                log.Debug("调用配置模块获取MODBUS地址类型列表");
                JArray addrTypeJArray = null;
                ServerClient.CreateRequest("/ModBus/AddrType/GetAddrTypeList", null)
                    .Success(addrTypeListObject => {
                        log.Debug("配置模块成功获取PLC设备地址类型列表");
                        addrTypeJArray = addrTypeListObject as JArray;
                    })
                    .Error(ex => {
                        log.Error(ex, "配置模块未能成功获取MODBUS地址类型列表");
                    })
                    .Request();
                // If the address-type list is missing or empty, addrTypeCBB stays unbound and
                // Check later reports that no address type is chosen.
                if (addrTypeJArray is not null && addrTypeJArray.Count > 0)
                {
                    DataTable addrTypeDataTable = new DataTable();
                    addrTypeDataTable.Columns.Add("Name");
                    addrTypeDataTable.Columns.Add("Value");

                    foreach (JToken item in addrTypeJArray)
                    {
                        string itemName = item.Value<string>("Name");
                        string itemValue = item.Value<string>("Value");
                        DataRow itemRow = addrTypeDataTable.NewRow();
                        itemRow["Name"] = itemName;
                        itemRow["Value"] = itemValue;
                        addrTypeDataTable.Rows.Add(itemRow);
                    }
                    addrTypeCBB.DisplayMember = "Name";
                    addrTypeCBB.ValueMember = "Value";
                    addrTypeCBB.DataSource = addrTypeDataTable;

                    string addrType = jToken.Value<string>("AddrType");
                    addrTypeCBB.SelectedValue = addrType;
                }

                changedCB.Checked = jToken.Value<bool>("Changed");

                descriptionRTB.Text = jToken.Value<string>("Description");
            }
            ShieldEvent = false;
        }

        /// <summary>关闭UI</summary>
        public void CloseUI()
        {
            // Runs on FormClosing and drops both references.
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// Checks the name, then the position, then the address type, and shows only the first
        /// problem found. When all pass, it writes the values into the Tag token in place and
        /// returns that same token; otherwise it returns null.
        /// </summary>
        private JToken Check()
        {
            string deviceNameNULL = LanguageHelper.Translate("${P700.GUI.PLC.ModBus.DeviceNameNULL}");
            string positionNULL = LanguageHelper.Translate("${P700.GUI.PLC.ModBus.PositionNULL}");
            string addrTypeNULL = LanguageHelper.Translate("${P700.GUI.PLC.ModBus.AddrTypeNULL}");
            string warningTitle = LanguageHelper.Translate("${P700.MessageType.Warning}");
            JToken jToken = null;
            string msg = null;

            string name = deviceNameTB.Text.Trim();
            DataRowView item = positionCBB.SelectedItem as DataRowView;
            string addrType = addrTypeCBB.SelectedValue as string;
            string description = descriptionRTB.Text;

            if (string.IsNullOrEmpty(name))
            {
                msg = deviceNameNULL;
            }
            else
            {
                // A name longer than 50 characters is cut to its first 50, with no warning; for
                // example, 60 characters become 50.
                if (name.Length > 50)
                {
                    name = name.Substring(0, 50);
                }
                if (item == null)
                {
                    msg = positionNULL;
                }
                else if (string.IsNullOrEmpty(addrType))
                {
                    msg = addrTypeNULL;
                }
                else
                {
                    // If Tag is not a JToken, msg stays empty, so null is returned without any
                    // message.
                    jToken = Tag as JToken;
                    if (jToken is not null)
                    {
                        jToken["Name"] = name;
                        jToken["PositionId"] = item["Value"] as string;
                        jToken["PositionName"] = item["Name"] as string;
                        jToken["AddrType"] = addrType;
                        jToken["Changed"] = changedCB.Checked;
                        jToken["Description"] = description;
                    }
                }
            }

            if (string.IsNullOrEmpty(msg))
            {
                return jToken;
            }
            else
            {
                MessageBox.Show(msg, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
        }

        private void ModBusPLCDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ModBusPLCDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Lets the name follow the position only while the user has left it unchanged. From "A1"
        /// to "B2": text "Device_A1" becomes "Device_B2". If the user typed "Pump", the text is
        /// kept and only OldName moves to "Device_B2".
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView item = positionCBB.SelectedItem as DataRowView;
            if (item is not null)
            {
                string text = deviceNameTB.Text;
                string name = "Device_" + item["Name"]?.ToString();
                // Compared before OldName is overwritten, because the comparison needs the
                // previous position's name.
                if (text == OldName)
                {
                    OldName = name;
                    deviceNameTB.Text = name;
                }
                else
                {
                    OldName = name;
                }
            }
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closes without sending anything. Tag changes only when a save reaches Check.
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Check has already edited Tag at this point, so a failed update still leaves the
                // edited values in Tag.
                JToken data = Check();
                if (data is not null)
                {
                    log.Debug("调用业务模块修改PLC设备");
                    ServerClient.CreateRequest("/Business/PLC/UpdateDevice", data)
                        .Success(_ => {
                            log.Debug("业务模块成功修改PLC设备");
							// The form closes only on success. On an error it stays open, so the
							// user can try again.
							this.Close();
                        })
                        .Error(ex => {
                            log.Error(ex, "业务模块未能成功修改PLC设备");
                        })
                        .Request();
                }

                // Cleared after Request() returns, so the next click can save again.
                ShieldEvent = false;
            }
        }
    }
}

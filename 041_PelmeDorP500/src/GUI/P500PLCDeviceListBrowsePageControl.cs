/*
 * Shows the devices of one brand in a read-only grid and lets the user edit a device by
 * double-clicking its row. RenderUI reads the brand JSON stored in Tag, asks the event server for
 * that brand's device list (ModbusRTU or PLC route) and the brand's display name, then builds one
 * row per device with the device JSON kept in the row's Tag. The double-click handler opens the
 * update form on that JSON, fetches the device again and rewrites the row in place, then fires
 * OnUpdateDevice. AppSession, ServerClient and GUIStack are injected resources that must be set
 * before RenderUI or a double-click runs, and CloseUI clears the session, client and callback.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "P500PLCDeviceListBrowsePageControl", Type = typeof(P500PLCDeviceListBrowsePageControl))]
    public partial class P500PLCDeviceListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Optional callback raised after the edit dialog closes, provided the edited device's JSON
        /// has a non-empty Brand; it fires even if fetching the device again failed.
        /// </summary>
        public Action OnUpdateDevice;

        /// <summary>
        /// Filled in through the AppResource attribute; the double-click handler uses it to get the
        /// update form by bean name.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// Filled in through the AppResource attribute; every device list, brand and device lookup
        /// in this control goes through it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Filled in through the AppResource attribute under the key "GUIStack"; its top entry owns
        /// the modal update dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        public P500PLCDeviceListBrowsePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Clearing first keeps a repeated render from adding the same devices twice; when Tag
            // holds no JToken the grid just stays empty.
            dataGridView.Rows.Clear();
            JToken brandJSONObject = this.Tag as JToken;
            if (brandJSONObject != null)
            {
                var brandId = brandJSONObject.Value<String>("Id");
                var brand = brandJSONObject.Value<String>("Brand");
                JArray deviceJArray = null;
                // Only the exact value "Modbus" picks the ModbusRTU route; any other brand,
                // including a missing one, goes to the PLC route.
                if (brand == "Modbus")
                {
                    log.Debug("调用数据库模块获取ModbusRTU设备列表");
                    ServerClient.CreateRequest("/ModbusRTU/GetDeviceList", brandId)
                    .Success((object deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取ModbusRTU设备列表");
                        deviceJArray = deviceListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                    }).Request();
                } else
                {
                    log.Debug("调用数据库模块获取PLC设备列表");
                    ServerClient.CreateRequest("/PLC/GetDeviceList", brandId)
                    .Success((object deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取PLC设备列表");
                        deviceJArray = deviceListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                    }).Request();
                }

                // deviceJArray is read right after Request() returns, so rows appear only if the
                // Success callback has already run by then; on an error, a result that is not a
                // JArray, or an empty list, the grid stays empty.
                if (deviceJArray != null && deviceJArray.Count > 0)
                {
                    var brandValue = brandJSONObject.Value<String>("Brand");
                    log.Debug("调用配置模块获取设备品牌");
                    JToken brandJToken = null;
                    // Turns the stored brand value into its configured display name for the Brand
                    // column, once per render instead of once per device.
                    ServerClient.CreateRequest("/Config/P500PLC/GetBrandByValue", brandValue).Success((object brandObject) =>
                    {
                        log.Debug("配置模块成功获取设备品牌");
                        brandJToken = brandObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取设备品牌");
                    }).Request();
                    // Falls back to the raw value when the lookup fails or returns no JToken; for
                    // example, brand "Modbus" with a failed lookup shows "Modbus" in every Brand
                    // cell.
                    var brandName = brandValue;
                    if (brandJToken != null)
                    {
                        brandName = brandJToken.Value<String>("Name");
                    }
                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        var deviceName = deviceJToken.Value<String>("Name");
                        var deviceType = deviceJToken.Value<String>("DeviceType");
                        var slaveId = deviceJToken.Value<String>("SlaveId");
                        var timeout = deviceJToken.Value<String>("Timeout");
                        var interval = deviceJToken.Value<String>("Interval");
                        var scanRate = deviceJToken.Value<String>("ScanRate");
                        var changed = deviceJToken.Value<String>("Changed");
                        var description = deviceJToken.Value<String>("Description");
                        var deviceRow = new DataGridViewRow();
                        // The row keeps the device JSON so the double-click handler can read its
                        // Id and Brand and pass it to the update form.
                        deviceRow.Tag = deviceJToken;
                        var NameCell = new DataGridViewTextBoxCell();
                        NameCell.Value = deviceName;
                        // Insert positions 0 to 8 must follow the designer's column order: Name,
                        // Brand, DeviceType, SlaveID, timeout, interval, scanRate, changed,
                        // Description.
                        deviceRow.Cells.Insert(0, NameCell);

                        var BrandCell = new DataGridViewTextBoxCell();
                        BrandCell.Value = brandName;
                        deviceRow.Cells.Insert(1, BrandCell);

                        var DeviceTypeCell = new DataGridViewTextBoxCell();
                        DeviceTypeCell.Value = deviceType;
                        deviceRow.Cells.Insert(2, DeviceTypeCell);

                        var SlaveIDCell = new DataGridViewTextBoxCell();
                        SlaveIDCell.Value = slaveId;
                        deviceRow.Cells.Insert(3, SlaveIDCell);

                        var TimeoutCell = new DataGridViewTextBoxCell();
                        TimeoutCell.Value = timeout;
                        deviceRow.Cells.Insert(4, TimeoutCell);

                        var IntervalCell = new DataGridViewTextBoxCell();
                        IntervalCell.Value = interval;
                        deviceRow.Cells.Insert(5, IntervalCell);

                        var ScanRateCell = new DataGridViewTextBoxCell();
                        ScanRateCell.Value = scanRate;
                        deviceRow.Cells.Insert(6, ScanRateCell);

                        var ChangedCell = new DataGridViewTextBoxCell();
                        ChangedCell.Value = changed;
                        deviceRow.Cells.Insert(7, ChangedCell);

                        var DescriptionCell = new DataGridViewTextBoxCell();
                        DescriptionCell.Value = description;
                        deviceRow.Cells.Insert(8, DescriptionCell);

                        dataGridView.Rows.Add(deviceRow);
                        // Columns 5, 6 and 7 are interval, scan rate and changed; they are hidden
                        // for any brand other than Modbus, and nothing in this control makes them
                        // visible again.
                        if (brand != "Modbus")
                        {
                            dataGridView.Columns[5].Visible = false;
                            dataGridView.Columns[6].Visible = false;
                            dataGridView.Columns[7].Visible = false;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Drops the references this control was given so the session, client and callback are not
        /// held after the page closes; GUIStack is left as it is.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            OnUpdateDevice = null;
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int RowIndex = e.RowIndex;
            // The column header row reports index -1, so double-clicking a header does nothing.
            if (RowIndex >= 0)
            {
                var deviceRow = dataGridView.Rows[RowIndex];
                if (deviceRow != null)
                {
                    var deviceJToken = deviceRow.Tag as JToken;
                    if (deviceJToken != null)
                    {
                        var P500UpdatePLCDevicePageForm = AppSession.GetAppBean("P500UpdatePLCDevicePageForm").GetValue<P500UpdatePLCDevicePageForm>();
                        P500UpdatePLCDevicePageForm.Tag = deviceJToken;
                        // ShowDialog blocks until the update form closes, so the refresh below
                        // always sees the state after the edit.
                        P500UpdatePLCDevicePageForm.ShowDialog(GUIStack.Peek());

                        var deviceId = deviceJToken.Value<String>("Id");
                        // Id and Brand come from the row's JSON as it was before the dialog, which
                        // picks the route used to fetch the device again.
                        var deviceBrand = deviceJToken.Value<String>("Brand");
                        if (String.IsNullOrEmpty(deviceBrand))
                        {
                            // With no brand the row is not refreshed and OnUpdateDevice is not
                            // raised.
                            return;
                        }

                        if (deviceBrand == "Modbus")
                        {
                            log.Debug("调用数据库模块获取ModbusRTU设备");
                            // Reset to null before the request so that a failed fetch leaves it
                            // null and the row update below is skipped.
                            deviceJToken = null;
                            ServerClient.CreateRequest("/ModbusRTU/GetDevice", deviceId)
                            .Success((object deviceObject) =>
                            {
                                log.Debug("数据库模块成功获取ModbusRTU设备");
                                deviceJToken = deviceObject as JToken;
                            }).Error((Exception ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取ModbusRTU设备");
                            }).Request();
                        }
                        else
                        {
                            log.Debug("调用数据库模块获取PLC设备");
                            deviceJToken = null;
                            ServerClient.CreateRequest("/PLC/GetDevice", deviceId)
                            .Success((object deviceObject) =>
                            {
                                log.Debug("数据库模块成功获取PLC设备");
                                deviceJToken = deviceObject as JToken;
                            }).Error((Exception ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取PLC设备");
                            }).Request();
                        }
                        // Rewrites the existing cells instead of rebuilding the grid, so the
                        // selected row and its position stay the same.
                        if (deviceJToken != null)
                        {
                            dataGridView.SuspendLayout();
                            // The fresh JSON replaces the row Tag, so the next double-click sends
                            // the edited values to the form.
                            deviceRow.Tag = deviceJToken;
                            var name = deviceJToken.Value<String>("Name");
                            var brand = deviceJToken.Value<String>("Brand");
                            var type = deviceJToken.Value<String>("DeviceType");
                            var siteId = deviceJToken.Value<String>("SlaveId");
                            var timeout = deviceJToken.Value<String>("Timeout");
                            var interval = deviceJToken.Value<String>("Interval");
                            var scanRate = deviceJToken.Value<String>("ScanRate");
                            var changed = deviceJToken.Value<String>("Changed");
                            var description = deviceJToken.Value<String>("Description");

                            DataGridViewTextBoxCell NamecellValue = deviceRow.Cells[0] as DataGridViewTextBoxCell;
                            NamecellValue.Value = name;

                            DataGridViewTextBoxCell BrandcellValue = deviceRow.Cells[1] as DataGridViewTextBoxCell;
                            // This cell gets the device's own Brand value, not the display name
                            // RenderUI looked up from the configuration.
                            BrandcellValue.Value = brand;

                            DataGridViewTextBoxCell TypecellValue = deviceRow.Cells[2] as DataGridViewTextBoxCell;
                            TypecellValue.Value = type;

                            DataGridViewTextBoxCell SlaveIdcellValue = deviceRow.Cells[3] as DataGridViewTextBoxCell;
                            SlaveIdcellValue.Value = siteId;

                            DataGridViewTextBoxCell TimeoutcellValue = deviceRow.Cells[4] as DataGridViewTextBoxCell;
                            TimeoutcellValue.Value = timeout;

                            DataGridViewTextBoxCell IntervalcellValue = deviceRow.Cells[5] as DataGridViewTextBoxCell;
                            IntervalcellValue.Value = interval;

                            DataGridViewTextBoxCell ScanRatecellValue = deviceRow.Cells[6] as DataGridViewTextBoxCell;
                            ScanRatecellValue.Value = scanRate;

                            DataGridViewTextBoxCell ChangedcellValue = deviceRow.Cells[7] as DataGridViewTextBoxCell;
                            ChangedcellValue.Value = changed;

                            DataGridViewTextBoxCell DescriptioncellValue = deviceRow.Cells[8] as DataGridViewTextBoxCell;
                            DescriptioncellValue.Value = description;

                            // Same rule as in RenderUI: this compares the fetched device's Brand,
                            // so a brand other than Modbus hides interval, scan rate and changed.
                            if (brand != "Modbus")
                            {
                                dataGridView.Columns[5].Visible = false;
                                dataGridView.Columns[6].Visible = false;
                                dataGridView.Columns[7].Visible = false;
                            }
                            dataGridView.ResumeLayout(true);
                        }
                        // Runs whenever the brand check above passed, whether or not the row was
                        // refreshed.
                        if (OnUpdateDevice != null)
                        {
                            OnUpdateDevice();
                        }
                    }
                }
            }
        }

        //实现DataGridView自动行号
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // Row numbers start at one: the row at index 0 shows "1" and the row at index 9 shows
            // "10".
            string rowIndex = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle covers only the row header, from the row's left edge across
            // RowHeadersWidth, so the number stays centred there and does not overlap the cells.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left,
                                                e.RowBounds.Top,
                                                dgv.RowHeadersWidth,
                                                e.RowBounds.Height);
            // Draws with the control's own Font and the system text colour; it only paints the
            // number and does not change any cell values.
            e.Graphics.DrawString(rowIndex,
                                    Font,
                                   SystemBrushes.ControlText,
                                  rectangle,
                                  stringFormat);
        }
    }
}

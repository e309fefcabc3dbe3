/*
 * Shows scanned devices as rows of a six-column grid and keeps the device count in the bottom
 * label. Each row's Tag holds the device's JSON token, and that token feeds GetTDDList, re-sorting
 * and the lookups the mouse handlers make. Rows arrive one at a time through AddTDD, which queues
 * the work onto the root GUI's thread. They also arrive in bulk through RenderDeviceList, which
 * ApplyFilter and header sorting call after emptying the grid. RenderUI must run before rows are
 * added, because it sets the host and standby texts written into the fourth column. The mouse
 * handlers find the row's device node through TDNCManager and hand it the double-click or show its
 * context menu.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;

using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.Protocol.TUDP2019.GUI
{
    [AppUI(Name = "TDDataGridView", Type = typeof(TDDataGridView))]
    public partial class TDDataGridView : UserControl, ITDDLV, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Supplies the translated host and standby texts loaded in RenderUI.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Its RootGUI is the control whose thread runs the row changes queued by AddTDD and Clear.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Used only by ApplyFilter, to turn ScanType and ScanInterface into the interface value
        /// passed to Filter.
        /// </summary>
        [AppResource("TDSIC")]
        public ITDSIC TDSIC;

        /// <summary>
        /// Provides the filtered device list and the node objects that handle row double-clicks and
        /// context menus.
        /// </summary>
        [AppResource("TDNCManager")]
        public ITDNCManager TDNCManager;

        /// <summary>
        /// Number shown in the bottom label. AddTDD adds one, RenderDeviceList sets it to the list
        /// length, and Clear and ApplyFilter reset it to zero.
        /// </summary>
        private int __DeviceCount;

        /// <summary>
        /// Re-entrancy flag shared by the three grid event handlers. While one handler runs, any of
        /// them raised in between, for example by code it calls, does nothing. Each handler clears
        /// the flag at its end.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Copied into both the GetVSI request and the Filter request by ApplyFilter.
        /// </summary>
        private string __ScanType;

        /// <summary>
        /// While this is null or empty, ApplyFilter only clears the grid. Otherwise it goes to
        /// GetVSI, and the result replaces it in the Filter request.
        /// </summary>
        private string __ScanInterface;

        public string ScanType
        {
            get
            {
                return __ScanType;
            }

            set
            {
                __ScanType = value;
            }
        }

        public string ScanInterface
        {
            get
            {
                return __ScanInterface;
            }

            set
            {
                __ScanInterface = value;
            }
        }

        /// <summary>
        /// Texts shown in the fourth column for host and standby devices. Both are null until
        /// RenderUI runs.
        /// </summary>
        private string IsHostText, IsStandbyText;

        /// <summary>
        /// Container released by the Dispose override in the designer part. Nothing here assigns
        /// it, so it stays null.
        /// </summary>
        private IContainer components = null;

        public TDDataGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the two redundancy texts. Rows added earlier keep whatever text they already got,
        /// so this call has to come before any rows arrive.
        /// </summary>
        public void RenderUI()
        {
            IsHostText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Host}");
            IsStandbyText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Standby}");
        }

        /// <summary>
        /// Drops the resource references. After this, any method that reaches GUIStack, TDSIC or
        /// TDNCManager, such as AddTDD, Clear or ApplyFilter, would hit a null reference.
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            TDNCManager = null;
            TDSIC = null;
        }

        /// <summary>
        /// Appends one device row. Field values are read from param on the calling thread, and the
        /// token is deep-cloned, so later changes the caller makes to param do not reach the row's
        /// Tag. The row is built inside BeginInvoke so that the grid is only touched on the root
        /// GUI thread, which means the call returns before the row exists. Missing keys give null
        /// cells, and a missing IsHost reads as false, so the device shows as standby.
        /// </summary>
        public void AddTDD(JToken param)
        {
            string Name = param.Value<string>("Name");
            string DeviceType = param.Value<string>("DeviceType");
            string IPAddress = param.Value<string>("IPAddress");
            bool IsHost = param.Value<bool>("IsHost");
            string DevicePosition = param.Value<string>("SlaveId");
            string SoftwareVersion = param.Value<string>("SoftwareVersion");

            JToken TDDJToken = param.DeepClone();

            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                DataGridViewRow Row = new DataGridViewRow();
                Row.Tag = TDDJToken;

                DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                NameCell.Value = Name;
                // Cells follow the designer's column order: 0 Name, 1 DeviceType, 2 IPAddress, 3
                // host or standby text, 4 SlaveId as position, 5 SoftwareVersion. The header
                // handler relies on indexes 2 and 4.
                Row.Cells.Insert(0, NameCell);

                DataGridViewTextBoxCell DeviceTypeCell = new DataGridViewTextBoxCell();
                DeviceTypeCell.Value = DeviceType;
                Row.Cells.Insert(1, DeviceTypeCell);

                DataGridViewTextBoxCell IPAddressCell = new DataGridViewTextBoxCell();
                IPAddressCell.Value = IPAddress;
                Row.Cells.Insert(2, IPAddressCell);

                DataGridViewTextBoxCell IsHostCell = new DataGridViewTextBoxCell();
                if (IsHost)
                {
                    IsHostCell.Value = IsHostText;
                }
                else
                {
                    IsHostCell.Value = IsStandbyText;
                }
                Row.Cells.Insert(3, IsHostCell);

                DataGridViewTextBoxCell PositionCell = new DataGridViewTextBoxCell();
                PositionCell.Value = DevicePosition;
                Row.Cells.Insert(4, PositionCell);

                DataGridViewTextBoxCell SoftwareVersionCell = new DataGridViewTextBoxCell();
                SoftwareVersionCell.Value = SoftwareVersion;
                Row.Cells.Insert(5, SoftwareVersionCell);

                dataGridView.Rows.Add(Row);
                // Counter and label change on the GUI thread together with the row, so queued
                // calls are counted in the order they run.
                __DeviceCount++;
                deviceCountValueLB.Text = __DeviceCount.ToString();
            }));
        }

        /// <summary>
        /// Queues removal of all rows on the GUI thread, resets every sort arrow so the next header
        /// click sorts ascending, and zeroes the count. param is not read.
        /// </summary>
        public void Clear(JToken param)
        {
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                dataGridView.SuspendLayout();
                dataGridView.Rows.Clear();
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    column.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                dataGridView.ResumeLayout(false);
                deviceCountValueLB.Text = "0";
                __DeviceCount = 0;
            }));
        }

        /// <summary>
        /// Returns deep clones of each row's Tag token in current display order, so callers can
        /// change them without touching the grid. It returns null rather than an empty array when
        /// the grid has no rows, and it skips rows whose Tag is not a JToken. It reads the grid
        /// directly, so it sees only rows whose queued AddTDD has already run.
        /// </summary>
        public JArray GetTDDList(JToken param)
        {
            JArray TDDJArray = null;

            if (dataGridView.Rows != null && dataGridView.Rows.Count > 0)
            {
                TDDJArray = new JArray();

                foreach (DataGridViewRow Row in dataGridView.Rows)
                {
                    JToken TDDJToken = Row.Tag as JToken;

                    if (TDDJToken != null)
                    {
                        JToken TDDJTokenClone = TDDJToken.DeepClone();
                        TDDJArray.Add(TDDJTokenClone);
                    }
                }
            }

            return TDDJArray;
        }

        /// <summary>
        /// Replaces the grid content with what TDNCManager.Filter returns, after always emptying it
        /// first. The grid stays empty when param is null, DeviceTypeList is missing or empty,
        /// ScanInterface is unset, GetVSI gives null or an empty string, or Filter returns nothing.
        /// Example: with ScanInterface set to an empty string, any param leaves zero rows and the
        /// label at 0.
        /// </summary>
        public void ApplyFilter(JToken param)
        {
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            __DeviceCount = 0;
            deviceCountValueLB.Text = "0";

            if (param != null)
            {
                JArray DeviceTypeJArray = param["DeviceTypeList"] as JArray;

                if (DeviceTypeJArray != null && DeviceTypeJArray.Count > 0 && !String.IsNullOrEmpty(__ScanInterface))
                {
                    JToken AdapterJToken = new JObject();
                    AdapterJToken["ScanType"] = __ScanType;
                    AdapterJToken["ScanInterface"] = __ScanInterface;

                    var AdapterVSI = TDSIC.GetVSI(AdapterJToken);

                    if (!String.IsNullOrEmpty(AdapterVSI))
                    {
                        // The request keeps every field of param, but ScanType and ScanInterface
                        // are overwritten. ScanInterface takes the GetVSI result rather than the
                        // stored interface.
                        JToken RemoterOpt = param.DeepClone();
                        RemoterOpt["ScanType"] = __ScanType;
                        RemoterOpt["ScanInterface"] = AdapterVSI;

                        var FilterResultJArray = TDNCManager.Filter(RemoterOpt);

                        if (FilterResultJArray != null && FilterResultJArray.Count > 0)
                        {
                            // Sort arrows are reset only when results are shown, because the new
                            // rows come in Filter's order.
                            foreach (DataGridViewColumn column in dataGridView.Columns)
                            {
                                column.HeaderCell.SortGlyphDirection = SortOrder.None;
                            }
                            RenderDeviceList(FilterResultJArray);
                        }
                    }
                }
            }

            dataGridView.ResumeLayout(true);
        }

        /// <summary>
        /// Appends one row per token, with the same cell layout as AddTDD, and stores the token
        /// itself as Tag without cloning it. The count is set to the list length rather than added
        /// to, so callers empty the grid first. A null or empty list leaves the count and label
        /// unchanged. This runs on the calling thread without being queued.
        /// </summary>
        private void RenderDeviceList(JArray deviceList)
        {
            if (deviceList != null && deviceList.Count > 0)
            {
                foreach (JToken TDDJToken in deviceList)
                {
                    string Name = TDDJToken.Value<string>("Name");
                    string DeviceType = TDDJToken.Value<string>("DeviceType");
                    string IPAddress = TDDJToken.Value<string>("IPAddress");
                    bool IsHost = TDDJToken.Value<bool>("IsHost");
                    string DevicePosition = TDDJToken.Value<string>("SlaveId");
                    string SoftwareVersion = TDDJToken.Value<string>("SoftwareVersion");

                    DataGridViewRow Row = new DataGridViewRow();
                    Row.Tag = TDDJToken;

                    DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                    NameCell.Value = Name;
                    Row.Cells.Insert(0, NameCell);

                    DataGridViewTextBoxCell DeviceTypeCell = new DataGridViewTextBoxCell();
                    DeviceTypeCell.Value = DeviceType;
                    Row.Cells.Insert(1, DeviceTypeCell);

                    DataGridViewTextBoxCell IPAddressCell = new DataGridViewTextBoxCell();
                    IPAddressCell.Value = IPAddress;
                    Row.Cells.Insert(2, IPAddressCell);

                    DataGridViewTextBoxCell IsHostCell = new DataGridViewTextBoxCell();
                    if (IsHost)
                    {
                        IsHostCell.Value = IsHostText;
                    }
                    else
                    {
                        IsHostCell.Value = IsStandbyText;
                    }
                    Row.Cells.Insert(3, IsHostCell);

                    DataGridViewTextBoxCell PositionCell = new DataGridViewTextBoxCell();
                    PositionCell.Value = DevicePosition;
                    Row.Cells.Insert(4, PositionCell);

                    DataGridViewTextBoxCell SoftwareVersionCell = new DataGridViewTextBoxCell();
                    SoftwareVersionCell.Value = SoftwareVersion;
                    Row.Cells.Insert(5, SoftwareVersionCell);

                    dataGridView.Rows.Add(Row);

                }
                __DeviceCount = deviceList.Count;
                deviceCountValueLB.Text = __DeviceCount.ToString();
            }
        }

        /// <summary>
        /// Works only on a data row whose Tag has a non-empty Id. It builds a lookup from the row's
        /// ScanType, ScanProtocol, ScanInterface, ProductFamily, DeviceType and Id and passes the
        /// double-click to the matching node. Header double-clicks carry RowIndex -1 and are
        /// skipped, and a row without an Id, or with no node found, does nothing.
        /// </summary>
        private void DeviceDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                if (e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count)
                {
                    DataGridViewRow Row = dataGridView.Rows[e.RowIndex];

                    if (Row != null)
                    {
                        JToken TDDJToken = Row.Tag as JToken;

                        if (TDDJToken != null)
                        {
                            string DeviceID = TDDJToken.Value<string>("Id");
                            string ScanType = TDDJToken.Value<string>("ScanType");
                            string ScanProtocol = TDDJToken.Value<string>("ScanProtocol");
                            string ScanInterface = TDDJToken.Value<string>("ScanInterface");
                            string ProductFamily = TDDJToken.Value<string>("ProductFamily");
                            string DeviceType = TDDJToken.Value<string>("DeviceType");

                            if (DeviceID != null && DeviceID.Length > 0)
                            {
                                JToken RemoterOpt = new JObject();
                                RemoterOpt["ScanType"] = ScanType;
                                RemoterOpt["ScanProtocol"] = ScanProtocol;
                                RemoterOpt["ScanInterface"] = ScanInterface;
                                RemoterOpt["ProductFamily"] = ProductFamily;
                                RemoterOpt["DeviceType"] = DeviceType;
                                RemoterOpt["DeviceId"] = DeviceID;

                                var TDN = TDNCManager.GetTDN(RemoterOpt);

                                if (TDN != null)
                                {
                                    TDN.OnDoubleClick();
                                }
                            }

                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Works only for a single right-click on a data cell. It uses the same lookup fields as
        /// the double-click handler and shows the node's own ContextMenuStrip, calling
        /// BeforeShowCMS first. A node without a menu gets no call at all.
        /// </summary>
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                int rowCount = this.dataGridView.RowCount;

                if (e.Button == MouseButtons.Right && e.Clicks == 1 && e.RowIndex >= 0 && e.RowIndex < rowCount)
                {
                    DataGridViewRow Row = dataGridView.Rows[e.RowIndex];

                    if (Row != null)
                    {
                        int cellCount = Row.Cells.Count;

                        if (e.ColumnIndex >= 0 && e.ColumnIndex < cellCount)
                        {
                            DataGridViewCell cell = Row.Cells[e.ColumnIndex];

                            if (cell != null)
                            {
                                // e.X and e.Y are relative to the clicked cell, so the origin of
                                // the cell's display rectangle is added to give a point in grid
                                // coordinates for Show. Example: a cell at (120, 46) clicked at
                                // (8, 5) opens the menu at (128, 51).
                                Rectangle cellRect = this.dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

                                Point menuPoint = new Point();

                                menuPoint.X = cellRect.X + e.X;
                                menuPoint.Y = cellRect.Y + e.Y;

                                JToken TDDJToken = Row.Tag as JToken;

                                if (TDDJToken != null)
                                {
                                    string DeviceID = TDDJToken.Value<string>("Id");
                                    string ScanType = TDDJToken.Value<string>("ScanType");
                                    string ScanProtocol = TDDJToken.Value<string>("ScanProtocol");
                                    string ScanInterface = TDDJToken.Value<string>("ScanInterface");
                                    string ProductFamily = TDDJToken.Value<string>("ProductFamily");
                                    string DeviceType = TDDJToken.Value<string>("DeviceType");

                                    if (DeviceID != null && DeviceID.Length > 0)
                                    {
                                        JToken RemoterOpt = new JObject();
                                        RemoterOpt["ScanType"] = ScanType;
                                        RemoterOpt["ScanProtocol"] = ScanProtocol;
                                        RemoterOpt["ScanInterface"] = ScanInterface;
                                        RemoterOpt["ProductFamily"] = ProductFamily;
                                        RemoterOpt["DeviceType"] = DeviceType;
                                        RemoterOpt["DeviceId"] = DeviceID;

                                        var TDN = TDNCManager.GetTDN(RemoterOpt);

                                        if (TDN != null)
                                        {
                                            if (TDN.ContextMenuStrip != null)
                                            {
                                                TDN.BeforeShowCMS();
                                                TDN.ContextMenuStrip.Show(this.dataGridView, menuPoint);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Re-sorts the grid when a Programmatic column is clicked; per the designer, these are
        /// IPAddress (index 2) and Position (index 4). The rows' Tag tokens are collected in
        /// display order, the grid is emptied, and the chosen sorter's result is rendered.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                int column_count = this.dataGridView.Columns.Count;

                if (e.ColumnIndex >= 0 && e.ColumnIndex < column_count)
                {
                    DataGridViewColumn column = this.dataGridView.Columns[e.ColumnIndex];

                    if (column != null)
                    {
                        if (column.SortMode == DataGridViewColumnSortMode.Programmatic)
                        {
                            // Stays null when the grid is empty, and SortOpt then passes a null
                            // DeviceList to the sorter.
                            JArray DeviceJArray = null;

                            if (this.dataGridView.Rows.Count > 0)
                            {
                                DeviceJArray = new JArray();
                                foreach (DataGridViewRow row in this.dataGridView.Rows)
                                {
                                    JToken TDDJToken = row.Tag as JToken;
                                    if (TDDJToken != null)
                                    {
                                        DeviceJArray.Add(TDDJToken);
                                    }
                                }
                            }

                            JToken SortOpt = new JObject();
                            SortOpt["DeviceList"] = DeviceJArray;

                            dataGridView.SuspendLayout();
                            dataGridView.Rows.Clear();

                            if (e.ColumnIndex == 2)
                            {
                                // Arrow cycle: None or Descending sorts ascending, and Ascending
                                // sorts descending. Every column's arrow is cleared before the
                                // clicked one is set, so at most one column shows an arrow.
                                // Example: the first click on IPAddress sorts ascending, the
                                // second descending, the third ascending again.
                                if (column.HeaderCell.SortGlyphDirection == SortOrder.None || column
                                .HeaderCell.SortGlyphDirection == SortOrder.Descending)
                                {
                                    JArray DeviceSortedJArray = new TDDSIPAddressASCImpl().Sort(SortOpt);
                                    foreach (DataGridViewColumn column2 in dataGridView.Columns)
                                    {
                                        column2.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    // A null or empty sort result leaves the grid empty, while the
                                    // arrow below is still set.
                                    if (DeviceSortedJArray != null && DeviceSortedJArray.Count > 0)
                                    {
                                        RenderDeviceList(DeviceSortedJArray);
                                    }

                                    column.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                                }
                                else if (column.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                                {
                                    JArray DeviceSortedJArray = new TDDSIPAddressDESCImpl().Sort(SortOpt);
                                    foreach (DataGridViewColumn column2 in dataGridView.Columns)
                                    {
                                        column2.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    if (DeviceSortedJArray != null && DeviceSortedJArray.Count > 0)
                                    {
                                        RenderDeviceList(DeviceSortedJArray);
                                    }
                                    column.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                                }
                            }
                            else if (e.ColumnIndex == 4)
                            {
                                // Same cycle for the Position column, using the SlaveId sorters.
                                if (column.HeaderCell.SortGlyphDirection == SortOrder.None || column
                                .HeaderCell.SortGlyphDirection == SortOrder.Descending)
                                {
                                    JArray DeviceSortedJArray = new TDDSSlaveIDASCImpl().Sort(SortOpt);
                                    foreach (DataGridViewColumn column2 in dataGridView.Columns)
                                    {
                                        column2.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    if (DeviceSortedJArray != null && DeviceSortedJArray.Count > 0)
                                    {
                                        RenderDeviceList(DeviceSortedJArray);
                                    }

                                    column.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                                }
                                else if (column.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                                {
                                    JArray DeviceSortedJArray = new TDDSSlaveIDDESCImpl().Sort(SortOpt);
                                    foreach (DataGridViewColumn column2 in dataGridView.Columns)
                                    {
                                        column2.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    if (DeviceSortedJArray != null && DeviceSortedJArray.Count > 0)
                                    {
                                        RenderDeviceList(DeviceSortedJArray);
                                    }
                                    column.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                                }
                            }

                            dataGridView.ResumeLayout(true);
                        }
                    }
                }

                ShieldEvent = false;
            }
        }
    }
}

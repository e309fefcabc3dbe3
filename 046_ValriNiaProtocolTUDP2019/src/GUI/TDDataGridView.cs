/*
 * Shows a list of devices, each described by a JSON token, in a six-column read-only grid, with a
 * device-count label below it. Rows come in one at a time through AddTDD, which posts the work to
 * the root GUI's thread, or are rebuilt as a batch from TDNCManager.Filter through ApplyFilter and
 * Fill. Each row keeps its source token in Tag, and GetTDDList, the click handlers and the header
 * sort all read it back from there. A double-click or right-click finds the device's ITDN through
 * TDNCManager and passes it the double-click or shows its context menu. Clicking a sortable header
 * rebuilds the rows through a sorter class, and the ShieldEvent flag keeps the grid handlers from
 * running inside each other.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValriNia.Protocol.TUDP2019.GUI
{
    [AppUIAttribute(
        Names = new string[] {"TDDataGridView"},
        Types = new Type[] {typeof(TDDataGridView)}
    )]
    public partial class TDDataGridView : UserControl, ITDNLV, IAppUI
    {
        [AppResource("Language")]
        public string Language;

        // Gives the translated Host and Standby texts for the fourth column. AddTDD and Fill both
        // call it without a null check, so it must be set before either runs.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // Only RootGUI is used: AddTDD and Clear post their grid work to its thread through
        // BeginInvoke.
        [AppResource("GUIStack")]
		public IGUIStack GUIStack;

        // Gives the filtered device lists for ApplyFilter and the ITDN lookups for the
        // double-click and right-click handlers.
        [AppResource("TDNCManager")]
        public ITDNCManager TDNCManager;

        // Each grid handler sets this to true on entry and back to false at its end. Any other
        // handler raised meanwhile, for example while sorting clears and refills the rows, sees
        // true and does nothing.
        private bool ShieldEvent = false;
        
        private string __ScanType;
		// Copied into the "ScanType" key of the lookup filter on each double-click or right-click,
		// so it must be set before those clicks can find a device.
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

        private string __ScanInterface;
		// Copied into the "ScanInterface" key of the same lookup filter, next to ScanType and the
		// row's Id.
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

        private static ILogger log = LogManager.GetCurrentClassLogger();

		// The control fills its parent container.
		public TDDataGridView()
		{
            InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

        public void RenderUI()
		{
		}

		// Drops the three service references. After this runs, AddTDD, Clear, ApplyFilter and the
		// click handlers must not be used, because they call these fields without null checks.
		public void CloseUI()
		{
            this.LanguageHelper = null;
            this.GUIStack = null;
            this.TDNCManager = null;
		}

        // Tokens with a missing or empty Id are dropped without any message. The fields and
        // translations are read on the calling thread, and only the row building is posted to the
        // GUI thread.
        public void AddTDD(JToken param)
        {
            string id = param.Value<string>("Id");
            if (id != null && id.Length > 0)
            {
                string IsHostText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Host}");
                string IsStandbyText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Standby}");
                string name = param.Value<string>("Name");
                string deviceType = param.Value<string>("DeviceType");
                string ipAddress = param.Value<string>("IPAddress");
                bool isHost = param.Value<bool>("IsHost");
                string slaveId = param.Value<string>("SlaveId");
                string softwareVersion = param.Value<string>("SoftwareVersion");
                // The row keeps its own deep copy, so later changes the caller makes to param do
                // not reach the grid.
                JToken tddJToken = param.DeepClone();

                // BeginInvoke returns at once. The row appears later, and posted rows are added in
                // the order they were posted.
                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    DataGridViewRow dgvRow = new DataGridViewRow();
                    dgvRow.Tag = tddJToken;

                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = name;
                    // Cells are inserted at indexes 0 to 5 to match the column order set in
                    // InitializeComponent. SlaveId goes into the fifth column, the one at index 4.
                    dgvRow.Cells.Insert(0, nameCell);
                    
                    DataGridViewTextBoxCell deviceTypeCell = new DataGridViewTextBoxCell();
                    deviceTypeCell.Value = deviceType;
                    dgvRow.Cells.Insert(1, deviceTypeCell);

                    DataGridViewTextBoxCell ipAddressCell = new DataGridViewTextBoxCell();
                    ipAddressCell.Value = ipAddress;
                    dgvRow.Cells.Insert(2, ipAddressCell);

                    DataGridViewTextBoxCell isHostCell = new DataGridViewTextBoxCell();
                    // IsHost true shows the translated Host text, and false shows the Standby
                    // text.
                    if (isHost)
                    {
                        isHostCell.Value = IsHostText;
                    }
                    else
                    {
                        isHostCell.Value = IsStandbyText;
                    }
                    dgvRow.Cells.Insert(3, isHostCell);

                    DataGridViewTextBoxCell slaveIdCell = new DataGridViewTextBoxCell();
                    slaveIdCell.Value = slaveId;
                    dgvRow.Cells.Insert(4, slaveIdCell);
                    
                    DataGridViewTextBoxCell softwareVersionCell = new DataGridViewTextBoxCell();
                    softwareVersionCell.Value = softwareVersion;
                    dgvRow.Cells.Insert(5, softwareVersionCell);
                    
                    dataGridView.Rows.Add(dgvRow);

                    // The count is kept only in the label text. Empty text counts as 0, so ""
                    // becomes "1", and "4" becomes "5". Text that is not an integer makes
                    // int.Parse throw inside the posted delegate.
                    string deviceCountValue = deviceCountValueLB.Text;
                    if (deviceCountValue != null && deviceCountValue.Length < 1)
                    {
                        deviceCountValue = "0";
                    }

                    int deviceCount = int.Parse(deviceCountValue);
                    deviceCount = deviceCount + 1;
                    deviceCountValueLB.Text = deviceCount.ToString();
                }));
            }            
        }

        // Also posted to the GUI thread. It empties the rows, clears every column's sort arrow,
        // and sets the count back to "0".
        public void Clear()
        {
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                dataGridView.SuspendLayout();
                dataGridView.Rows.Clear();
                foreach (DataGridViewColumn dgvColumn in dataGridView.Columns)
                {
                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                dataGridView.ResumeLayout(false);
                deviceCountValueLB.Text = "0";
            }));
        }

        // Returns null, not an empty array, when the grid has no rows. Otherwise it returns deep
        // copies of every row's Tag token, so callers cannot change the tokens the rows hold. Rows
        // without a token are skipped.
        public JArray GetTDDList()
        {
            JArray tddList = null;
            if (dataGridView.Rows != null && dataGridView.Rows.Count > 0)
            {
                tddList = new JArray();
                foreach (DataGridViewRow dgvRow in dataGridView.Rows)
                {
                    JToken tddJToken = dgvRow.Tag as JToken;
                    if (tddJToken != null)
                    {
                        JToken tdd = tddJToken.DeepClone();
                        tddList.Add(tdd);
                    }
                }
            }
            return tddList;
        }

        // Unlike AddTDD and Clear, this runs on the calling thread without BeginInvoke. The rows
        // are always cleared, but sort arrows are reset only when Filter returns a non-empty list.
        // A null or empty result leaves the grid empty.
        public void ApplyFilter(JToken param)
        {
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            JArray tddList = TDNCManager.Filter(param);
            if (tddList != null && tddList.Count > 0)
            {
                foreach(DataGridViewColumn dgvColumn in dataGridView.Columns)
                {
                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                Fill(tddList);
            }
            dataGridView.ResumeLayout(true);
        }

        // Adds rows to whatever is already in the grid and never clears it, so callers clear
        // first. Each row's Tag is the token from param itself, not a copy. The two translated
        // texts are fetched once per call rather than once per row.
        private void Fill(JArray param)
        {
            if (param != null && param.Count > 0)
            {
                string IsHostText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Host}");
                string IsStandbyText = LanguageHelper.Translate("${Protocol.TUDP2019.Device.Redundance.Standby}");
                foreach (JToken tddJToken in param)
                {
                    string name = tddJToken.Value<string>("Name");
                    string deviceType = tddJToken.Value<string>("DeviceType");
                    string ipAddress = tddJToken.Value<string>("IPAddress");
                    bool isHost = tddJToken.Value<bool>("IsHost");
                    string slaveId = tddJToken.Value<string>("SlaveId");
                    string softwareVersion = tddJToken.Value<string>("SoftwareVersion");
                    
                    DataGridViewRow dgvRow = new DataGridViewRow();
                    dgvRow.Tag = tddJToken;

                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = name;
                    dgvRow.Cells.Insert(0, nameCell);
                    
                    DataGridViewTextBoxCell deviceTypeCell = new DataGridViewTextBoxCell();
                    deviceTypeCell.Value = deviceType;
                    dgvRow.Cells.Insert(1, deviceTypeCell);

                    DataGridViewTextBoxCell ipAddressCell = new DataGridViewTextBoxCell();
                    ipAddressCell.Value = ipAddress;
                    dgvRow.Cells.Insert(2, ipAddressCell);

                    DataGridViewTextBoxCell isHostCell = new DataGridViewTextBoxCell();
                    if (isHost)
                    {
                        isHostCell.Value = IsHostText;
                    }
                    else
                    {
                        isHostCell.Value = IsStandbyText;
                    }
                    dgvRow.Cells.Insert(3, isHostCell);

                    DataGridViewTextBoxCell slaveIdCell = new DataGridViewTextBoxCell();
                    slaveIdCell.Value = slaveId;
                    dgvRow.Cells.Insert(4, slaveIdCell);
                    
                    DataGridViewTextBoxCell softwareVersionCell = new DataGridViewTextBoxCell();
                    softwareVersionCell.Value = softwareVersion;
                    dgvRow.Cells.Insert(5, softwareVersionCell);

                    dataGridView.Rows.Add(dgvRow);
                }
            }
        }

        // A double-click on the header row gives RowIndex -1, which the range check rejects.
        // Nothing happens when the row has no token or Id, or when GetTDN finds no node.
        private void DeviceDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count)
                {
                    DataGridViewRow dgvRow = dataGridView.Rows[e.RowIndex];
                    if (dgvRow != null)
                    {
                        JToken deviceJToken = dgvRow.Tag as JToken;
                        if (deviceJToken != null)
                        {
                            string id = deviceJToken.Value<string>("Id");
                            if (id != null && id.Length > 0)
                            {
                                // The lookup key is the pair ScanType and ScanInterface plus this
                                // row's Id. For example, {"ScanType":…, "ScanInterface":…,
                                // "DeviceId":"7"} looks up device "7" in that scan.
                                JToken filterJToken = new JObject();
                                filterJToken["ScanType"] = this.__ScanType;
                                filterJToken["ScanInterface"] = this.__ScanInterface;
                                filterJToken["DeviceId"] = id;
                                ITDN tdn = TDNCManager.GetTDN(filterJToken);
                                if (tdn != null)
                                {
                                    tdn.OnDoubleClick();
                                }
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        // Reacts only to a single right-click on a data cell. Left clicks, double clicks and
        // header clicks fail the first check.
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                int rowCount = dataGridView.RowCount;
                if (e.Button == MouseButtons.Right && e.Clicks == 1 && e.RowIndex >= 0 && e.RowIndex < rowCount)
                {
                    DataGridViewRow dgvRow = dataGridView.Rows[e.RowIndex];
                    if (dgvRow != null)
                    {
                        int colCount = dgvRow.Cells.Count;
                        if (e.ColumnIndex >= 0 && e.ColumnIndex < colCount)
                        {
                            DataGridViewCell clickedCell = dgvRow.Cells[e.ColumnIndex];
                            if (clickedCell != null)
                            {
                                // e.X and e.Y are measured from the clicked cell, so adding the
                                // cell's display rectangle gives a point relative to the grid. For
                                // example, a cell at (120, 46) clicked at (10, 5) shows the menu
                                // at (130, 51).
                                Rectangle clickedCellPosition = dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                                Point mouseLocation;
                                mouseLocation = default(Point);
                                mouseLocation.X = clickedCellPosition.X + e.X;
                                mouseLocation.Y = clickedCellPosition.Y + e.Y;
                                JToken deviceJToken = dgvRow.Tag as JToken;
                                if (deviceJToken != null)
                                {
                                    string id = deviceJToken.Value<string>("Id");
                                    if (id != null && id.Length > 0)
                                    {
                                        JToken filterJToken = new JObject();
                                        filterJToken["ScanType"] = this.__ScanType;
                                        filterJToken["ScanInterface"] = this.__ScanInterface;
                                        filterJToken["DeviceId"] = id;
                                        ITDN tdn = TDNCManager.GetTDN(filterJToken);
                                        if (tdn != null)
                                        {
                                            if (tdn.ContextMenuStrip != null)
                                            {
                                                // The node is asked to get ready before its menu is
                                                // shown. A node without a ContextMenuStrip shows
                                                // nothing.
                                                tdn.BeforeShowCMS();
                                                tdn.ContextMenuStrip.Show(dataGridView, mouseLocation);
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

        // Only columns whose SortMode is Programmatic react. InitializeComponent sets that only
        // for the columns at indexes 2 and 4, which are the two handled below.
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.Columns.Count)
                {
                    DataGridViewColumn dgvColumn = dataGridView.Columns[e.ColumnIndex];
                    if (dgvColumn != null)
                    {
                        if (dgvColumn.SortMode == DataGridViewColumnSortMode.Programmatic)
                        {
                            // Tokens are collected as they are, not copied, so the rebuilt rows
                            // get back the same tokens that the sorter returns. The list stays
                            // null when the grid is empty.
                            JArray tddList = null;
                            if (dataGridView.Rows.Count > 0)
                            {
                                tddList = new JArray();
                                foreach (DataGridViewRow dgvRow in dataGridView.Rows)
                                {
                                    JToken tddJToken = dgvRow.Tag as JToken;
                                    if (tddJToken != null)
                                    {
                                        tddList.Add(tddJToken);
                                    }
                                }
                            }
                            // The sorters receive an object wrapping the list under "DeviceList".
                            // That value is null when there were no rows.
                            JToken deviceListToken = new JObject();
                            deviceListToken["DeviceList"] = tddList;
                            dataGridView.SuspendLayout();                            
                            // The rows are cleared before sorting. If a sorter returns null or an
                            // empty list, the grid stays empty while the arrow still changes.
                            dataGridView.Rows.Clear();
                            if (e.ColumnIndex == 2) // IPAddress Column
                            {
                                // The arrow state acts as a toggle: None or Descending gives
                                // ascending, and Ascending gives descending. So clicks one, two
                                // and three sort ascending, descending, then ascending again.
                                if (dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.None || dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.Descending)
                                {
                                    JArray sortedTDDList = new TDDSIPAddressASCImpl().Sort(deviceListToken);
                                    // Cleanup HeaderCell SortGlyphDirection
                                    foreach (DataGridViewColumn tddColumn in dataGridView.Columns)
                                    {
                                        // Every arrow is cleared first, so that only the clicked
                                        // column shows the new direction.
                                        tddColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    // Render the sorted TDD List.
                                    if (sortedTDDList != null && sortedTDDList.Count > 0)
                                    {
                                        Fill(sortedTDDList);
                                    }
                                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                                }
                                else if (dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                                {
                                    JArray sortedTDDList = new TDDSIPAddressDESCImpl().Sort(deviceListToken);
                                    // Cleanup HeaderCell SortGlyphDirection
                                    foreach (DataGridViewColumn tddColumn in dataGridView.Columns)
                                    {
                                        tddColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    // Render the sorted TDD List.
                                    if (sortedTDDList != null && sortedTDDList.Count > 0)
                                    {
                                        Fill(sortedTDDList);
                                    }
                                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                                }
                            }
                            else if (e.ColumnIndex == 4) // SlaveId Column
                            {
                                // Works the same way as the IP address branch, but sorts on the
                                // fifth column's SlaveId values with the SlaveID sorters.
                                if (dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.None || dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.Descending)
                                {
                                    JArray sortedTDDList = new TDDSSlaveIDASCImpl().Sort(deviceListToken);
                                    // Cleanup HeaderCell SortGlyphDirection
                                    foreach (DataGridViewColumn tddColumn in dataGridView.Columns)
                                    {
                                        tddColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    // Render the sorted TDD List.
                                    if (sortedTDDList != null && sortedTDDList.Count > 0)
                                    {
                                        Fill(sortedTDDList);
                                    }
                                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                                }
                                else if (dgvColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                                {
                                    JArray sortedTDDList = new TDDSSlaveIDDESCImpl().Sort(deviceListToken);
                                    // Cleanup HeaderCell SortGlyphDirection
                                    foreach (DataGridViewColumn tddColumn in dataGridView.Columns)
                                    {
                                        tddColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                                    }
                                    // Render the sorted TDD List.
                                    if (sortedTDDList != null && sortedTDDList.Count > 0)
                                    {
                                        Fill(sortedTDDList);
                                    }
                                    dgvColumn.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                                }
                            }
                            dataGridView.ResumeLayout(true);
                        }
                    }
                }
                ShieldEvent = false;
            }
        }
		
		// Disposes the components container only on an explicit dispose, then lets the base class
		// release the control and its children.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        // Container released in Dispose. When it is null, Dispose only calls the base class.
        private IContainer components = null;
    }
}

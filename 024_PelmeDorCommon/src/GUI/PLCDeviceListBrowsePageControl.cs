/*
 * Shows the PLC devices of one location in a read-only grid. RenderUI clears the grid, fetches the
 * list by the Tag's "Id", looks up the brand's display name once through
 * "/Config/PLC/GetBrandByValue", and adds one row per device with its token in the row Tag.
 * Double-clicking a row opens UpdatePLCDevicePageForm modally, fetches that device again by "Id",
 * rewrites the row's cells and then calls OnUpdateDevice. Cell indices 0 to 5 follow the column
 * order set in InitializeComponent: Name, Brand, DeviceType, SlaveId, Timeout, Description.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Registered under the name that PLCDeviceHubTreeNode injects as its PageControl.
    /// </summary>
    [AppUI(Name = "PLCDeviceListBrowsePageControl", Type = typeof(PLCDeviceListBrowsePageControl))]
    public class PLCDeviceListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Optional callback, run after each double-click edit even if the fetch that follows it
        /// failed; CloseUI clears it.
        /// </summary>
        public Action OnUpdateDevice;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn BrandColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SlaveIDColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeoutColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// Constructor of PLCDeviceListBrowsePageControl.
        /// </summary>
        public PLCDeviceListBrowsePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refresh the UI.
        /// </summary>
        public void RenderUI()
        {
            // Cleared first, so a missing Tag, a failed fetch or an empty list each leave an empty
            // grid.
            dataGridView.Rows.Clear();
            JToken treeJToken = this.Tag as JToken;
            if (null != treeJToken)
            {
                //Device page uses this id as the parent id, but attributes page also uses this id as the tree node id.
                string locationId = treeJToken.Value<string>("Id");

                log.Debug("调用数据库模块获取PLC设备列表");
                JArray deviceJArray = null;
                ServerClient.CreateRequest("/PLC/GetDeviceList", locationId)
                    .Success((deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取PLC设备列表");
                        deviceJArray = deviceListObject as JArray;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                    })
                    .Request();

                // The brand lookup runs only when there is at least one device to show, and runs
                // once, because every row uses the location's brand, not the device's own.
                if (null != deviceJArray && deviceJArray.Count > 0)
                {
                    string brand = treeJToken.Value<string>("Brand");

                    log.Debug("调用配置模块获取设备品牌");
                    JToken brandJToken = null;
                    ServerClient.CreateRequest("/Config/PLC/GetBrandByValue", brand)
                        .Success((brandObject) =>
                        {
                            log.Debug("配置模块成功获取设备品牌");
                            brandJToken = brandObject as JToken;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取设备品牌");
                        })
                        .Request();

                    // Defaults to the raw Brand value; for example, if the lookup fails for
                    // "Siemens" the cell shows "Siemens", and if the lookup returns a token the
                    // cell shows its "Name", which is null when that key is missing.
                    string brandName = brand;
                    if (null != brandJToken)
                    {
                        brandName = brandJToken.Value<string>("Name");
                    }

                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        string nameString = deviceJToken.Value<string>("Name");
                        string deviceTypeString = deviceJToken.Value<string>("DeviceType");
                        string slaveIDString = deviceJToken.Value<string>("SlaveId");
                        // Value<string> turns a numeric JSON value into its text, so SlaveId and
                        // Timeout are shown as text whether they are stored as numbers or strings.
                        string timeoutString = deviceJToken.Value<string>("Timeout");
                        string descriptionString = deviceJToken.Value<string>("Description");

                        // The row is built by hand, and its cells are inserted in column order so
                        // that index i lands under column i.
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        // The full device token stays on the row so that a double-click can open
                        // the edit form without a second lookup.
                        dataGridViewRow.Tag = deviceJToken;

                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = nameString;
                        dataGridViewRow.Cells.Insert(0, nameCell);

                        DataGridViewTextBoxCell brandCell = new DataGridViewTextBoxCell();
                        brandCell.Value = brandName;
                        dataGridViewRow.Cells.Insert(1, brandCell);

                        DataGridViewTextBoxCell deviceTypeCell = new DataGridViewTextBoxCell();
                        deviceTypeCell.Value = deviceTypeString;
                        dataGridViewRow.Cells.Insert(2, deviceTypeCell);

                        DataGridViewTextBoxCell slaveIDCell = new DataGridViewTextBoxCell();
                        slaveIDCell.Value = slaveIDString;
                        dataGridViewRow.Cells.Insert(3, slaveIDCell);

                        DataGridViewTextBoxCell timeoutCell = new DataGridViewTextBoxCell();
                        timeoutCell.Value = timeoutString;
                        dataGridViewRow.Cells.Insert(4, timeoutCell);

                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = descriptionString;
                        dataGridViewRow.Cells.Insert(5, descriptionCell);

                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
        }

        /// <summary>
        /// Release all the sources.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            OnUpdateDevice = null;
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            // A negative row index (the header row) is ignored.
            if (rowIndex < 0)
            { }
            else
            {
                DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                if (null != dataGridViewRow)
                {
                    JToken deviceJToken = dataGridViewRow.Tag as JToken;
                    if (null != deviceJToken)
                    {
                        UpdatePLCDevicePageForm updatePLCDevicePage = AppSession.GetAppBean("UpdatePLCDevicePageForm").GetValue<UpdatePLCDevicePageForm>();
                        updatePLCDevicePage.Tag = deviceJToken;
                        // Modal; the fetch below runs after the form closes, whether the user
                        // saved or cancelled.
                        updatePLCDevicePage.ShowDialog(GUIStack.Peek());

                        string deviceId = deviceJToken.Value<string>("Id");

                        log.Debug("调用数据库模块获取PLC设备");
                        // Cleared so that a failed fetch leaves the row's old Tag and cells
                        // unchanged.
                        deviceJToken = null;
                        ServerClient.CreateRequest("/PLC/GetDevice", deviceId)
                            .Success((deviceObject) =>
                            {
                                log.Debug("数据库模块成功获取PLC设备");
                                deviceJToken = deviceObject as JToken;
                            }).Error((ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取PLC设备");
                            })
                            .Request();

                        if (null != deviceJToken)
                        {
                            dataGridView.SuspendLayout();

                            // The row Tag gets the fresh token, so the next double-click edits
                            // current data.
                            dataGridViewRow.Tag = deviceJToken;

                            string nameString = deviceJToken.Value<string>("Name");
                            string brandString = deviceJToken.Value<string>("Brand");
                            string deviceTypeString = deviceJToken.Value<string>("DeviceType");
                            string slaveIDString = deviceJToken.Value<string>("SlaveId");
                            string timeoutString = deviceJToken.Value<string>("Timeout");
                            string descriptionString = deviceJToken.Value<string>("Description");

                            DataGridViewTextBoxCell nameCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[0]);
                            nameCell.Value = nameString;

                            DataGridViewTextBoxCell brandCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[1]);
                            // This cell gets the device's raw Brand value, not the display name
                            // that RenderUI looked up.
                            brandCell.Value = brandString;

                            DataGridViewTextBoxCell deviceTypeCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[2]);
                            deviceTypeCell.Value = deviceTypeString;

                            DataGridViewTextBoxCell slaveIDCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[3]);
                            slaveIDCell.Value = slaveIDString;

                            DataGridViewTextBoxCell timeoutCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[4]);
                            timeoutCell.Value = timeoutString;

                            DataGridViewTextBoxCell descriptionCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[5]);
                            descriptionCell.Value = descriptionString;

                            // Matches the SuspendLayout above, so all six cell changes are laid
                            // out together.
                            dataGridView.ResumeLayout(true);
                        }

                        if (null != OnUpdateDevice)
                        {
                            OnUpdateDevice();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order here fixes the cell indices used in RenderUI and in the double-click
        /// handler; the grid allows no user-added or user-deleted rows, and it selects whole rows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PLCDeviceListBrowsePageControl));
            dataGridView = new System.Windows.Forms.DataGridView();
            NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            BrandColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            SlaveIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            timeoutColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { NameColumn, BrandColumn, DeviceTypeColumn, SlaveIDColumn, timeoutColumn, DescriptionColumn });
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.Name = "dataGridView";
            dataGridView.RowTemplate.Height = 23;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.CellDoubleClick += dataGridView_CellDoubleClick;
            // 
            // NameColumn
            // 
            resources.ApplyResources(NameColumn, "NameColumn");
            NameColumn.Name = "NameColumn";
            NameColumn.ReadOnly = true;
            // 
            // BrandColumn
            // 
            resources.ApplyResources(BrandColumn, "BrandColumn");
            BrandColumn.Name = "BrandColumn";
            BrandColumn.ReadOnly = true;
            // 
            // DeviceTypeColumn
            // 
            resources.ApplyResources(DeviceTypeColumn, "DeviceTypeColumn");
            DeviceTypeColumn.Name = "DeviceTypeColumn";
            DeviceTypeColumn.ReadOnly = true;
            // 
            // SlaveIDColumn
            // 
            resources.ApplyResources(SlaveIDColumn, "SlaveIDColumn");
            SlaveIDColumn.Name = "SlaveIDColumn";
            SlaveIDColumn.ReadOnly = true;
            // 
            // timeoutColumn
            // 
            resources.ApplyResources(timeoutColumn, "timeoutColumn");
            timeoutColumn.Name = "timeoutColumn";
            timeoutColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(DescriptionColumn, "DescriptionColumn");
            DescriptionColumn.Name = "DescriptionColumn";
            DescriptionColumn.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(dataGridView);
            Name = "PLCDeviceListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}

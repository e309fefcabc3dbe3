/*
 * Fills a read-only grid with one row per channel controller under the hub whose JToken sits in
 * Tag. RenderUI clears the grid and asks the database module for the controller list by the hub's
 * Id. It then calls the business module once per list entry for the full record and turns each
 * record into a six-cell row. Each row's cells are inserted in the same order as the columns built
 * in InitializeComponent, so the two must change together.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "LOCListBrowsePageControl", Type = typeof(LOCListBrowsePageControl))]
    public class LOCListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the app framework. CloseUI sets it to null, so RenderUI must not run after
        /// CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn LOCTypeColumn;
        private DataGridViewTextBoxColumn ProtocolColumn;
        private DataGridViewTextBoxColumn AddrInColumn;
        private DataGridViewTextBoxColumn AddrOutColumn;
        private DataGridViewTextBoxColumn OrderNumberColumn;

        public void RenderUI()
        {
            // Layout is suspended across the whole rebuild and resumed once at the end. This
            // happens even when Tag is not a JToken or a request fails.
            this.dataGridView.SuspendLayout();
            // Clearing first means that a missing Tag, a failed list request or an empty list all
            // leave the grid empty rather than showing the previous hub's rows.
            this.dataGridView.Rows.Clear();
            if (Tag is JToken tag)
            {
                string adapterHubId = tag.Value<string>("Id");
                
                // 调用数据库模块获取通道控制器列表
                {
                    log.Debug("调用数据库模块获取通道控制器列表");
                    JArray locJArray = null;
                    this.ServerClient.CreateRequest("/LOC/GetLOCList", adapterHubId)
                        .Success((locListObject) =>
                        {
                            log.Debug("数据库模块成功获取通道控制器列表");
                            locJArray = locListObject as JArray;
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取通道控制器列表");
                        }).Request();
                    // Only a non-empty array goes on; a null result from an error or a reply that
                    // is not an array skips the loop.
                    if (locJArray != null && locJArray.Count > 0)
                    {
                        // 遍历通道控制器列表
                        foreach (JToken locItemJToken in locJArray)
                        {
                            // Only the Id of each list entry is used; the displayed values come
                            // from the second request.
                            string locId = locItemJToken.Value<string>("Id");
                            // 调用业务模块获取通道控制器
                            {
                                log.Debug("调用业务模块获取通道控制器");
                                JToken iocJToken = null;
                                this.ServerClient.CreateRequest("/Business/LOC/GetLOC", locId)
                                    .Success((iocObject) =>
                                    {
                                        log.Debug("业务模块成功获取通道控制器");
                                        iocJToken = iocObject as JToken;
                                    }).Error((Exception ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功获取通道控制器");
                                    }).Request();
                                // A failed lookup skips only that controller. With three list
                                // entries and the second lookup failing, the grid ends with two
                                // rows, in list order.
                                if (iocJToken != null)
                                {
                                    string name = iocJToken.Value<string>("Name");
                                    string locType = iocJToken.Value<string>("LOCTypeName");
                                    string protocol = iocJToken.Value<string>("Protocol");
                                    string addrIn = iocJToken.Value<string>("AddrIn");
                                    string addrOut = iocJToken.Value<string>("AddrOut");
                                    string ccNumber = iocJToken.Value<string>("OrderNumber");
                                    // Cells are inserted at positions 0 to 5 to match the Name,
                                    // LOCType, Protocol, AddrIn, AddrOut and OrderNumber columns.
                                    // The type column shows LOCTypeName.
                                    DataGridViewRow row = new DataGridViewRow();
                                    DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                                    cell1.Value = name;
                                    row.Cells.Insert(0, cell1);
                                    DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                                    cell2.Value = locType;
                                    row.Cells.Insert(1, cell2);
                                    DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                                    cell3.Value = protocol;
                                    row.Cells.Insert(2, cell3);
                                    DataGridViewTextBoxCell cell4 = new DataGridViewTextBoxCell();
                                    cell4.Value = addrIn;
                                    row.Cells.Insert(3, cell4);
                                    DataGridViewTextBoxCell cell5 = new DataGridViewTextBoxCell();
                                    cell5.Value = addrOut;
                                    row.Cells.Insert(4, cell5);
                                    DataGridViewTextBoxCell cell6 = new DataGridViewTextBoxCell();
                                    cell6.Value = ccNumber;
                                    row.Cells.Insert(5, cell6);
                                    this.dataGridView.Rows.Add(row);
                                }
                            }
                        }
                    }
                }
            }
            // Passing true performs the pending layout now that all rows are in.
            this.dataGridView.ResumeLayout(true);
        }

        /// <summary>
        /// Only the client is released here; the rows already in the grid stay.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
        }

        private System.ComponentModel.IContainer components = null;

        public LOCListBrowsePageControl()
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LOCListBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LOCTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProtocolColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddrInColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddrOutColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.LOCTypeColumn,
            this.ProtocolColumn,
            this.AddrInColumn,
            this.AddrOutColumn,
            this.OrderNumberColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            resources.ApplyResources(this.LOCTypeColumn, "LOCTypeColumn");
            this.LOCTypeColumn.Name = "LOCTypeColumn";
            this.LOCTypeColumn.ReadOnly = true;
            resources.ApplyResources(this.ProtocolColumn, "ProtocolColumn");
            this.ProtocolColumn.Name = "ProtocolColumn";
            this.ProtocolColumn.ReadOnly = true;
            resources.ApplyResources(this.AddrInColumn, "AddrInColumn");
            this.AddrInColumn.Name = "AddrInColumn";
            this.AddrInColumn.ReadOnly = true;
            resources.ApplyResources(this.AddrOutColumn, "AddrOutColumn");
            this.AddrOutColumn.Name = "AddrOutColumn";
            this.AddrOutColumn.ReadOnly = true;
            this.OrderNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.OrderNumberColumn, "OrderNumberColumn");
            this.OrderNumberColumn.Name = "OrderNumberColumn";
            this.OrderNumberColumn.ReadOnly = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "LOCListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Lists every sub-module under one PROFINET interface in a read-only grid and lets the user edit
 * any row. RenderUI takes the parent token from Tag, asks the server for the sub-module list by
 * its Id, and builds one row per entry, keeping each entry's token in the row's Tag.
 * Double-clicking a row opens the update form for that row's token, then fetches the module again
 * by its Id and refreshes only that row's cells and Tag. CloseUI releases the injected session,
 * server client and GUI stack. ShieldEvent blocks re-entry into the handler while the modal form
 * and request run.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetInterfaceSubModuleHubBrowsePageControl", Type = typeof(ProfiNetInterfaceSubModuleHubBrowsePageControl))]
    public class ProfiNetInterfaceSubModuleHubBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Set on entry to the double-click handler and cleared in its finally block, so a second
        /// event raised during the dialog or request is dropped.
        /// </summary>
        private bool ShieldEvent;

        private IContainer components = null;

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn PositionColumn;
        private DataGridViewTextBoxColumn UpdateTimeColumn;
        private DataGridViewTextBoxColumn SendClockColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        public ProfiNetInterfaceSubModuleHubBrowsePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Tag here holds the parent whose Id selects the list, not a single sub-module;
            // ProfiNetInterfaceSubModuleHubTreeNode sets it before calling RenderUI.
            JToken moduleJToken1 = Tag as JToken;
            if (moduleJToken1 == null)
            {
                return;
            }
            string moduleId1 = moduleJToken1.Value<string>("Id");
            dataGridView.SuspendLayout();
            // Old rows are removed before the request, so a failed or empty fetch leaves an empty
            // grid instead of stale rows.
            dataGridView.Rows.Clear();
            log.Debug("调用业务模块获取PROFINET接口子模块列表");
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/Business/ProfiNet/Interface/Sub/GetModuleList", moduleId1).Success(delegate (object moduleListObject)
            {
                log.Debug("业务模块成功获取PROFINET接口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "业务模块未能成功获取PROFINET接口子模块列表");
            }).Request();
            // moduleJArray stays null unless the Success callback ran with a JArray. A null
            // result, a non-array result or an empty list all skip straight to ResumeLayout with
            // no rows.
            if (moduleJArray != null && moduleJArray.Count >= 1)
            {
                foreach (JToken moduleJToken in moduleJArray)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // Each row's Tag carries its own module token, and the double-click handler
                    // reads the module to edit from here, not from the page Tag.
                    row.Tag = moduleJToken;
                    string nameValue = moduleJToken.Value<string>("GSDName");
                    string positionValue = moduleJToken.Value<string>("PositionName");
                    string sendClockValue = moduleJToken.Value<string>("SendClock");
                    string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
                    string gsdValue = moduleJToken.Value<string>("GSDInfo");
                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = nameValue;
                    // Insert indices follow the grid's columns: name, position, update time, send
                    // clock, then description holding GSDInfo, regardless of the order the values
                    // were read in.
                    row.Cells.Insert(0, nameCell);
                    DataGridViewTextBoxCell positionCell = new DataGridViewTextBoxCell();
                    positionCell.Value = positionValue;
                    row.Cells.Insert(1, positionCell);
                    DataGridViewTextBoxCell updateTimeCell = new DataGridViewTextBoxCell();
                    updateTimeCell.Value = updateTimeValue;
                    row.Cells.Insert(2, updateTimeCell);
                    DataGridViewTextBoxCell sendClockCell = new DataGridViewTextBoxCell();
                    sendClockCell.Value = sendClockValue;
                    row.Cells.Insert(3, sendClockCell);
                    DataGridViewTextBoxCell gsdCell = new DataGridViewTextBoxCell();
                    gsdCell.Value = gsdValue;
                    row.Cells.Insert(4, gsdCell);
                    dataGridView.Rows.Add(row);
                }
            }

            dataGridView.ResumeLayout(performLayout: true);
        }

        public void CloseUI()
        {
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                try
                {
                    // The page token is only checked for presence here; the module to edit comes
                    // from the clicked row.
                    JToken moduleJToken1 = Tag as JToken;
                    if (moduleJToken1 == null)
                    {
                        return;
                    }
                    int rowIndex = e.RowIndex;
                    // A negative index comes from a header click and is ignored.
                    if (rowIndex < 0)
                    {
                        return;
                    }
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow == null)
                    {
                        return;
                    }
                    if (dataGridViewRow.IsNewRow)
                    {
                        return;
                    }
                    // Rows built by RenderUI carry their module token here; a row without one is
                    // skipped.
                    JToken moduleJToken2 = dataGridViewRow.Tag as JToken;
                    if (moduleJToken2 == null)
                    {
                        return;
                    }
                    // The row's Id is captured before the dialog opens and is the key for the
                    // GetModule request made after it closes.
                    string moduleId1 = moduleJToken2.Value<string>("Id");
                    ProfiNetInterfaceSubModuleUpdatePageForm pageForm = AppSession.GetAppBean("ProfiNetInterfaceSubModuleUpdatePageForm").GetValue<ProfiNetInterfaceSubModuleUpdatePageForm>();
                    pageForm.Tag = moduleJToken2;
                    // ShowDialog is modal, so the refetch below waits until the user closes the
                    // update form, which is owned by the top window on the GUI stack.
                    pageForm.ShowDialog(GUIStack.Peek());
                    log.Debug("调用业务模块获取PROFINET接口子模块");
                    JToken moduleJToken = null;
                    ServerClient.CreateRequest("/Business/ProfiNet/Interface/Sub/GetModule", moduleId1).Success(delegate (object moduleObject)
                    {
                        log.Debug("业务模块成功获取PROFINET接口子模块");
                        moduleJToken = moduleObject as JToken;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "业务模块未能成功获取PROFINET接口子模块");
                    }).Request();
                    // If the Success callback has not left a JToken here, the row keeps its old
                    // token and values.
                    if (moduleJToken == null)
                    {
                        return;
                    }
                    // Only the clicked row is refreshed; the other rows and the page Tag keep what
                    // the last RenderUI loaded.
                    dataGridViewRow.Tag = moduleJToken;
                    dataGridView.SuspendLayout();
                    string nameValue = moduleJToken.Value<string>("GSDName");
                    string positionValue = moduleJToken.Value<string>("PositionName");
                    string sendClockValue = moduleJToken.Value<string>("SendClock");
                    string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
                    string gsdValue = moduleJToken.Value<string>("GSDInfo");
                    // Cells are found by the indices RenderUI inserted them at, and any cell that
                    // is not a text box cell is left alone.
                    DataGridViewTextBoxCell nameCell = dataGridViewRow.Cells[0] as DataGridViewTextBoxCell;
                    if (nameCell != null)
                    {
                        nameCell.Value = nameValue;
                    }
                    DataGridViewTextBoxCell positionCell = dataGridViewRow.Cells[1] as DataGridViewTextBoxCell;
                    if (positionCell != null)
                    {
                        positionCell.Value = positionValue;
                    }
                    DataGridViewTextBoxCell updateTimeCell = dataGridViewRow.Cells[2] as DataGridViewTextBoxCell;
                    if (updateTimeCell != null)
                    {
                        updateTimeCell.Value = updateTimeValue;
                    }
                    DataGridViewTextBoxCell sendClockCell = dataGridViewRow.Cells[3] as DataGridViewTextBoxCell;
                    if (sendClockCell != null)
                    {
                        sendClockCell.Value = sendClockValue;
                    }
                    DataGridViewTextBoxCell gsdCell = dataGridViewRow.Cells[4] as DataGridViewTextBoxCell;
                    if (gsdCell != null)
                    {
                        gsdCell.Value = gsdValue;
                    }
                    dataGridView.ResumeLayout(performLayout: true);
                }
                finally
                {
                    ShieldEvent = false;
                }
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetInterfaceSubModuleHubBrowsePageControl));
            this.dataGridView = new DataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.PositionColumn = new DataGridViewTextBoxColumn();
            this.UpdateTimeColumn = new DataGridViewTextBoxColumn();
            this.SendClockColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.NameColumn,
            this.PositionColumn,
            this.UpdateTimeColumn,
            this.SendClockColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellContentDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // PositionColumn
            // 
            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            // 
            // UpdateTimeColumn
            // 
            resources.ApplyResources(this.UpdateTimeColumn, "UpdateTimeColumn");
            this.UpdateTimeColumn.Name = "UpdateTimeColumn";
            this.UpdateTimeColumn.ReadOnly = true;
            // 
            // SendClockColumn
            // 
            resources.ApplyResources(this.SendClockColumn, "SendClockColumn");
            this.SendClockColumn.Name = "SendClockColumn";
            this.SendClockColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // ProfiNetInterfaceSubModuleHubBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ProfiNetInterfaceSubModuleHubBrowsePageControl";
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a single PROFINET interface sub-module as one read-only grid row and lets the user edit
 * it. RenderUI reads the module token from Tag and fills five cells. Double-clicking a cell opens
 * the update form for that same token, then fetches the module again by Id and writes the fresh
 * values back into the clicked row and into Tag. The injected session, server client and GUI stack
 * must be set before the double-click handler runs, and CloseUI releases all three. ShieldEvent
 * stops the handler from running again while its modal dialog and request are in progress.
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
    [AppUI(Name = "ProfiNetInterfaceSubModuleBrowsePageControl", Type = typeof(ProfiNetInterfaceSubModuleBrowsePageControl))]
    public class ProfiNetInterfaceSubModuleBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Re-entrancy flag for the double-click handler; it is set on entry and cleared in a
        /// finally block, so early returns and exceptions both reset it.
        /// </summary>
        private bool ShieldEvent;

        private IContainer components = null;

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn PositionColumn;
        private DataGridViewTextBoxColumn UpdateTimeColumn;
        private DataGridViewTextBoxColumn SendClockColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        public ProfiNetInterfaceSubModuleBrowsePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Tag must hold the module token; anything else leaves the grid untouched, including
            // any rows from an earlier render.
            JToken moduleJToken = Tag as JToken;
            if (moduleJToken == null)
            {
                return;
            }
            dataGridView.SuspendLayout();
            // Rows are cleared first so that repeated calls show exactly one row for the current
            // token.
            dataGridView.Rows.Clear();
            DataGridViewRow row = new DataGridViewRow();
            string nameValue = moduleJToken.Value<string>("GSDName");
            string positionValue = moduleJToken.Value<string>("PositionName");
            string sendClockValue = moduleJToken.Value<string>("SendClock");
            string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
            string gsdValue = moduleJToken.Value<string>("GSDInfo");
            DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
            nameCell.Value = nameValue;
            // Cells are inserted in column order: 0 name, 1 position, 2 update time, 3 send clock,
            // and 4 the GSDInfo text under the description column. The values are read in a
            // different order, so the insert index is what places each one.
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
            dataGridView.ResumeLayout(performLayout: true);
        }

        public void CloseUI()
        {
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Edits the module shown on this page. After the update form closes, the module is re-read
        /// from the server and the existing row is refreshed in place rather than rebuilt.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                try
                {
                    JToken moduleJToken1 = Tag as JToken;
                    if (moduleJToken1 == null)
                    {
                        return;
                    }
                    int rowIndex = e.RowIndex;
                    // Header cells report a row index of -1, so clicks on them are ignored.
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
                    // The Id is read from the page token before the dialog opens and is the key
                    // for the GetModule request made afterwards.
                    string moduleId1 = moduleJToken1.Value<string>("Id");
                    ProfiNetInterfaceSubModuleUpdatePageForm pageForm = AppSession.GetAppBean("ProfiNetInterfaceSubModuleUpdatePageForm").GetValue<ProfiNetInterfaceSubModuleUpdatePageForm>();
                    pageForm.Tag = moduleJToken1;
                    // ShowDialog is modal, so the refetch below runs only after the user closes
                    // the form, which is owned by the window at the top of the GUI stack.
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
                    // Only the Success callback sets moduleJToken. If it is still null here,
                    // because the request failed, the result was not a JToken or the callback has
                    // not run yet, the grid keeps its old values.
                    if (moduleJToken == null)
                    {
                        return;
                    }
                    // Replacing Tag makes later renders and double-clicks work from the refreshed
                    // module.
                    Tag = moduleJToken;
                    dataGridView.SuspendLayout();
                    string nameValue = moduleJToken.Value<string>("GSDName");
                    string positionValue = moduleJToken.Value<string>("PositionName");
                    string sendClockValue = moduleJToken.Value<string>("SendClock");
                    string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
                    string gsdValue = moduleJToken.Value<string>("GSDInfo");
                    // Cells are addressed by the same indices RenderUI used, and a cell of any
                    // other type is skipped rather than written.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetInterfaceSubModuleBrowsePageControl));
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
            // ProfiNetInterfaceSubModuleBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ProfiNetInterfaceSubModuleBrowsePageControl";
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

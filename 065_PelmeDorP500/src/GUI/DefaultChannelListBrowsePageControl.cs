/*
 * Shows, in a read-only grid, the channels of the channel-list item held in the control's Tag.
 * RenderUI asks the server for that item's channels by Id, then asks for each channel's type and
 * fills one row per channel. Double-clicking a cell opens a modal edit form for the same item,
 * then rebuilds the grid. A paint handler numbers the rows, and CloseUI clears the service fields
 * that both paths use.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// Serves as an app page through IAppUI, IAppUIRender and IAppUICloser, which supply the
    /// RenderUI and CloseUI entry points below.
    /// </summary>
    [AppUI(Name = "DefaultChannelListBrowsePageControl", Type = typeof(DefaultChannelListBrowsePageControl))]
    public class DefaultChannelListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marked with AppResource; AppSession and GUIStack are read only by the double-click
        /// handler, while ServerClient and LanguageHelper are read by RenderUI.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        private System.ComponentModel.IContainer components = null;
        private OneClickDataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn ChannelTypeColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        public DefaultChannelListBrowsePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set while the edit dialog is open, so a second double-click during that time does not
        /// open another dialog.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Rebuilds the grid from scratch each call, so repeated calls never duplicate rows; with
        /// no JToken in Tag the grid is left empty.
        /// </summary>
        public void RenderUI()
        {
            dataGridView.Rows.Clear();

            var yes = LanguageHelper.Translate("${P500.Channel.GUI.Yes}");
            var no = LanguageHelper.Translate("${P500.Channel.GUI.No}");

            if (Tag is JToken channelListItem)
            {
                var id = channelListItem.Value<string>("Id");
                var moduleType = channelListItem.Value<string>("ModuleType");

                log.Debug("调用数据库模块获取通道列表");
                // Read right after Request() returns, so rows appear only if the Success callback
                // has already run; on an error or a non-array result it stays null and no rows are
                // added.
                JArray channelJArray = null;
                ServerClient
                    .CreateRequest("/Channel/GetChannelList", id)
                    .Success(channelListObject =>
                     {
                         log.Debug("数据库模块成功获取通道列表");
                         channelJArray = channelListObject as JArray;
                     })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道列表");
                    })
                    .Request();

                if (channelJArray != null && channelJArray.Count > 0)
                {
                    foreach (JToken channelToken in channelJArray)
                    {
                        var name = channelToken.Value<string>("Name");
                        var dataType = channelToken.Value<string>("DataType");
                        var ioType = channelToken.Value<string>("IOType");
                        var opc = channelToken.Value<bool>("OPC");
                        var channelType = channelToken.Value<string>("ChannelType");

                        // The OPC flag is shown as the translated yes or no text, not as true or
                        // false.
                        var opcDisplay = no;
                        if (opc)
                        {
                            opcDisplay = yes;
                        }

                        // Falls back to the raw ChannelType value, with an empty description, when
                        // the type lookup fails or returns nothing.
                        var channelTypeName = channelType;
                        string description = null;

                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        // Each channel makes its own type request keyed by the item's ModuleType
                        // plus the channel's IOType and ChannelType, so N channels cost N extra
                        // requests.
                        JToken body = new JObject();
                        body["ModuleType"] = moduleType;
                        body["IOType"] = ioType;
                        body["ChannelType"] = channelType;
                        ServerClient
                            .CreateRequest("/Config/Channel/GetChannelType", body)
                            .Success(channelTypeObject =>
                            {
                                log.Debug("配置模块成功获取通道类型");
                                channelTypeJToken = channelTypeObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型");
                            })
                            .Request();

                        if(channelTypeJToken != null)
                        {
                            channelTypeName = channelTypeJToken.Value<string>("Name");
                            description = channelTypeJToken.Value<string>("Description");
                        }

                        DataGridViewRow row = new DataGridViewRow();

                        // Cells are inserted at indexes 0 to 4 to match the column order set in
                        // InitializeComponent: Name, DataType, OPC, ChannelType, Description.
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        row.Cells.Insert(0, nameCell);

                        DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = dataType;
                        row.Cells.Insert(1, dataTypeCell);

                        DataGridViewTextBoxCell opcCell = new DataGridViewTextBoxCell();
                        opcCell.Value = opcDisplay;
                        row.Cells.Insert(2, opcCell);

                        DataGridViewTextBoxCell channelTypeCell = new DataGridViewTextBoxCell();
                        channelTypeCell.Value = channelTypeName;
                        row.Cells.Insert(3, channelTypeCell);

                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = description;
                        row.Cells.Insert(4, descriptionCell);

                        dataGridView.Rows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// RenderUI and the double-click handler dereference these fields, so they have to run
        /// before this clears them.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Fills the grid by delegating to RenderUI.
        /// </summary>
        private void ChannelListBrowsePageControl_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Draws each row's 1-based number centered in the row header; the row at index 0 shows
        /// "1", index 4 shows "5".
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            string rank = (e.RowIndex + 1).ToString();

            System.Drawing.StringFormat rankStyle = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };

            // The rectangle spans the row's height but only the header's width, so the number
            // stays out of the data cells.
            System.Drawing.Rectangle rankRect = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);

            e.Graphics.DrawString(rank, this.Font, System.Drawing.SystemBrushes.ControlText, rankRect, rankStyle);
        }

        /// <summary>
        /// The dialog receives this control's own Tag, the list item, not the clicked row's
        /// channel.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (Tag is JToken listItemToken)
                {
                    UpdateDefaultChannelListPageForm nextBody = AppSession.GetAppBean("UpdateDefaultChannelListPageForm").GetValue<UpdateDefaultChannelListPageForm>();
                    nextBody.Tag = listItemToken;
                    // ShowDialog blocks until the form closes, owned by the form on top of
                    // GUIStack; the grid is then reloaded to reflect any edits.
                    nextBody.ShowDialog(GUIStack.Peek());
                    RenderUI();
                }

                ShieldEvent = false;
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

        /// <summary>
        /// Designer layout: a read-only grid with full-row selection where users cannot add or
        /// delete rows, and whose Description column fills the remaining width; texts and sizes
        /// come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultChannelListBrowsePageControl));
            this.dataGridView = new OneClickDataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.DataTypeColumn = new DataGridViewTextBoxColumn();
            this.OPCColumn = new DataGridViewTextBoxColumn();
            this.ChannelTypeColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.OPCColumn,
            this.ChannelTypeColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellContentDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
            this.dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            this.OPCColumn.ReadOnly = true;
            // 
            // ChannelTypeColumn
            // 
            resources.ApplyResources(this.ChannelTypeColumn, "ChannelTypeColumn");
            this.ChannelTypeColumn.Name = "ChannelTypeColumn";
            this.ChannelTypeColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // DefaultChannelListBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ChannelListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

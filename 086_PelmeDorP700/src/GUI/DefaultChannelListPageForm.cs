/*
 * Shows one mode's channels in a grid where the user picks each channel's type and OPC flag, then
 * sends the edited list back through the event server. On Load, RenderUI reads the mode from the
 * form's Tag and asks the server for the mode's channels. For each channel it also asks for the
 * channel types that channel may take, and fills a combo cell per row with them. Each row keeps
 * its channel JToken in Tag: a cell edit asks for the chosen type and refreshes the description,
 * and the save button writes the grid's values back into those tokens, posts them, and closes on
 * success. The ShieldEvent flag, shared by every handler, keeps cell filling and saving from
 * setting off the change handler.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "DefaultChannelListPageForm", Type = typeof(DefaultChannelListPageForm))]
    public class DefaultChannelListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// While true, the CellValueChanged handler and the save button do nothing. It is set
        /// during construction, while RenderUI fills cells, and while a handler runs, so
        /// programmatic cell writes (such as the description set inside the change handler) don't
        /// set off further server requests.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// RenderUI, the save button and the change handler all call this client without a null
        /// check, so it must be assigned before the form loads.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        private IContainer components = null;
        private Button saveBtn;
        private OneClickDataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewComboBoxColumn ChannelTypeColumn;
        private DataGridViewCheckBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;
        private Panel contentPanel;
        private TableLayoutPanel buttonTLP;

        public DefaultChannelListPageForm()
        {
            ShieldEvent = true;

            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first channel type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();

            ShieldEvent = false;
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            // The Tag must be a JToken carrying "Id" and "ModuleType"; with any other Tag the grid
            // is left empty.
            if (this.Tag is JToken modeJToken)
            {
                string modeId = modeJToken.Value<string>("Id");
                string moduleType = modeJToken.Value<string>("ModuleType");

                log.Debug("调用数据库模块获取通道列表");
                JArray channelJArray = null;
                // channelJArray is read right after Request() returns; if Success has not run by
                // then, or the request failed, it stays null and no rows are added.
                ServerClient.CreateRequest("/ChannelView/GetChannelList", modeId)
                    .Success(channelListObject =>
                    {
                        log.Debug("数据库模块成功获取通道列表");

                        channelJArray = channelListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道列表");
                    }).Request();

                if (channelJArray != null && channelJArray.Count > 0)
                {
                    // Cells are inserted at indexes 0 to 4 to match the column order set in
                    // InitializeComponent (name, data type, channel type, OPC, description).
                    // CheckChannelList and the change handler read cells 2, 3 and 4 by these fixed
                    // indexes.
                    foreach (var channelJToken in channelJArray)
                    {
                        string ioType = channelJToken.Value<string>("IOType");
                        string channelType = channelJToken.Value<string>("ChannelType");

                        DataGridViewRow row = new DataGridViewRow();
                        row.Tag = channelJToken;

                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = channelJToken.Value<string>("Name");
                        row.Cells.Insert(0, nameCell);

                        DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = channelJToken.Value<string>("DataType");
                        row.Cells.Insert(1, dataTypeCell);

                        DataGridViewComboBoxCell channelTypeCell = new DataGridViewComboBoxCell();
                        // With ValueMember "Value", the cell holds the channel-type value (under Mono, whose
                        // cell shows its Value as it is, the type's display name); CheckChannelList reads
                        // the type value back through ChosenValue.
                        channelTypeCell.ValueMember = "Value";
                        channelTypeCell.DisplayMember = "Name";

                        log.Debug("调用配置模块获取通道类型列表");
                        JArray channelTypeJArray = null;
                        // The server is asked for the types valid for this channel's module type,
                        // IO type and current channel type, so each row's combo list can differ.
                        JToken parameterJToken = new JObject();
                        parameterJToken["ModuleType"] = moduleType;
                        parameterJToken["IOType"] = ioType;
                        parameterJToken["ChannelType"] = channelType;
                        ServerClient.CreateRequest("/ChannelType/GetChannelTypeList", parameterJToken)
                            .Success(channelTypeListObject =>
                            {
                                log.Debug("配置模块成功获取通道类型列表");

                                channelTypeJArray = channelTypeListObject as JArray;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型列表");
                            }).Request();

                        JToken mainChannelTypeJToken = null;

                        // With no types returned, the combo cell gets neither a data source nor a
                        // value, and the description cell stays blank.
                        if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                        {
                            // Columns added by name alone hold strings, so OrderNumber is stored
                            // as the text of its int, for example 3 becomes "3".
                            DataTable dataTable = new DataTable();
                            dataTable.Columns.Add("OrderNumber");
                            dataTable.Columns.Add("Name");
                            dataTable.Columns.Add("Value");
                            dataTable.Columns.Add("LowerLimit");
                            dataTable.Columns.Add("UpperLimit");
                            dataTable.Columns.Add("LimitUnit");
                            dataTable.Columns.Add("Description");

                            foreach (var supportedChannelTypeJToken in channelTypeJArray)
                            {
                                DataRow dataRow = dataTable.NewRow();

                                string supportedChannelTypeName = supportedChannelTypeJToken.Value<string>("Name");
                                string supportedChannelType = supportedChannelTypeJToken.Value<string>("Value");

                                dataRow["OrderNumber"] = supportedChannelTypeJToken.Value<int>("OrderNumber");
                                dataRow["Name"] = supportedChannelTypeName;
                                dataRow["Value"] = supportedChannelType;
                                dataRow["LowerLimit"] = supportedChannelTypeJToken.Value<string>("LowerLimit");
                                dataRow["UpperLimit"] = supportedChannelTypeJToken.Value<string>("UpperLimit");
                                dataRow["LimitUnit"] = supportedChannelTypeJToken.Value<string>("LimitUnit");
                                dataRow["Description"] = supportedChannelTypeJToken.Value<string>("Description");

                                dataTable.Rows.Add(dataRow);

                                // If several entries share the channel's current type value, the
                                // last one wins and gives the description shown.
                                if (supportedChannelType == channelType)
                                {
                                    mainChannelTypeJToken = supportedChannelTypeJToken;
                                }
                            }

                            channelTypeCell.DataSource = dataTable;
                            // The data source is set before the value so the channel's current
                            // type can be looked up among the rows just added.
                            channelTypeCell.Value = channelTypeCell.ValueFor(channelType);
                        }
                        row.Cells.Insert(2, channelTypeCell);

                        DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                        opcCell.Value = channelJToken.Value<bool>("OPC");
                        row.Cells.Insert(3, opcCell);

                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        if (mainChannelTypeJToken != null)
                        {
                            descriptionCell.Value = mainChannelTypeJToken.Value<string>("Description");
                        }
                        row.Cells.Insert(4, descriptionCell);

                        dataGridView.Rows.Add(row);
                    }

                    // Every channel token produces a row, so row 0 exists whenever the array was
                    // non-empty.
                    dataGridView.Rows[0].Selected = true;
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Called from FormClosing; it drops the reference to the client and does nothing else.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
        }

        /// <summary>
        /// Builds the list to save by writing each row's chosen channel type and OPC flag into the
        /// JToken kept in that row's Tag. The tokens are changed in place, so the rows hold the new
        /// values even if the save later fails. "ChannelId" is copied from the token's own "Id".
        /// Rows without a JToken tag are skipped. When the grid is empty or no row has such a tag,
        /// the method returns null, never an empty array.
        /// </summary>
        private JArray CheckChannelList()
        {
            JArray newChannelJArray = null;

            if (dataGridView.Rows.Count > 0)
            {
                newChannelJArray = new JArray();

                for (int rowIndex = 0, rowCount = dataGridView.Rows.Count; rowIndex < rowCount; rowIndex++)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow.Tag is JToken channelJToken)
                    {
                        channelJToken["ChannelId"] = channelJToken.Value<string>("Id");
                        DataGridViewCell channelTypeCell = dataGridViewRow.Cells[2];
                        channelJToken["ChannelType"] = channelTypeCell.ChosenValue() as string;
                        DataGridViewCell opcCell = dataGridViewRow.Cells[3];
                        channelJToken["OPC"] = (bool)opcCell.Value;
                        newChannelJArray.Add(channelJToken);
                    }
                }
            }

            if (newChannelJArray != null && newChannelJArray.Count > 0)
            {
                return newChannelJArray;
            }
            else
            {
                return null;
            }
        }

        private void DefaultChannelListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void DefaultChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Numbers rows in the row header from 1. Row index 0 draws "1", centred in a rectangle as
        /// wide as the header and as tall as the row.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView owner = sender as DataGridView;
            var seriaNumber = (e.RowIndex + 1).ToString();
            var centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, owner.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(seriaNumber, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// ShieldEvent blocks a second click while the request runs. When CheckChannelList returns
        /// null, nothing is sent and the form stays open.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var channelJArray = CheckChannelList();
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    log.Debug("调用业务模块保存通道列表");
                    ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", channelJArray)
                        .Success(_ =>
                        {
                            log.Debug("业务模块成功保存通道列表");

                            // Closing raises FormClosing, which clears ServerClient through
                            // CloseUI; ShieldEvent is still reset after Request returns.
                            Close();
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功保存通道列表");
                        }).Request();
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Runs for a change in any column, including the OPC check box. Each time, it asks the
        /// server for the type chosen in cell 2, but only a change in the channel type column
        /// (index 2) copies that type's description into cell 4.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // "ModuleType" is read from the row's own channel token here, while RenderUI took
                // it from the mode in the form's Tag.
                DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                if (row.Tag is JToken channelJToken)
                {
                    string moduleType = channelJToken.Value<string>("ModuleType");
                    string ioType = channelJToken.Value<string>("IOType");
                    if (row.Cells[2] is DataGridViewComboBoxCell channelTypeCell)
                    {
                        string channelType = channelTypeCell.ChosenValue() as string;
                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        JToken parameterJToken = new JObject();
                        parameterJToken["ModuleType"] = moduleType;
                        parameterJToken["IOType"] = ioType;
                        parameterJToken["ChannelType"] = channelType;
                        ServerClient.CreateRequest("/ChannelType/GetChannelType", parameterJToken)
                            .Success(channelTypeObject =>
                            {
                                log.Debug("配置模块成功获取通道类型");

                                channelTypeJToken = channelTypeObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型");
                            }).Request();

                        // When the lookup fails or returns no token, the description keeps its old
                        // text.
                        if (channelTypeJToken != null)
                        {
                            if (e.ColumnIndex == 2)
                            {
                                DataGridViewTextBoxCell descriptionCell = row.Cells[4] as DataGridViewTextBoxCell;
                                descriptionCell.Value = channelTypeJToken.Value<string>("Description");
                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }


        /// <summary>
        /// Disposes the components container when one was created, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the button, grid, columns and panels and wires the Click, CellValueChanged,
        /// RowPostPaint, Load and FormClosing handlers. Text, sizes and positions come from the
        /// form's resources. Name, data type and description columns are read-only; only the
        /// channel type and OPC columns can be edited.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultChannelListPageForm));
            this.saveBtn = new Button();
            this.dataGridView = new OneClickDataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.DataTypeColumn = new DataGridViewTextBoxColumn();
            this.ChannelTypeColumn = new DataGridViewComboBoxColumn();
            this.OPCColumn = new DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            this.contentPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contentPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.ChannelTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            this.DataTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ChannelTypeColumn
            // 
            resources.ApplyResources(this.ChannelTypeColumn, "ChannelTypeColumn");
            this.ChannelTypeColumn.Name = "ChannelTypeColumn";
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            this.DescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.dataGridView);
            this.contentPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.saveBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // DefaultChannelListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefaultChannelListPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.DefaultChannelListPageForm_FormClosing);
            this.Load += new EventHandler(this.DefaultChannelListPageForm_Load);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

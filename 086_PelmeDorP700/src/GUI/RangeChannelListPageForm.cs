/*
 * Shows one module's channels in a grid where the user can pick each channel's type, edit its
 * lower and upper limits and its OPC flag, and then send the edited list back to the server. On
 * load, RenderUI reads the module from the form's Tag and fetches the channel list, then fetches a
 * type list for each channel. It builds one row per channel and keeps the channel's JToken as the
 * row's Tag. Changing a cell fetches the chosen type and resets or clamps the limits to that
 * type's bounds, and the key handlers keep the limit cells to whole-number text. Saving writes the
 * cell values back into the row tokens and sends them, and the form closes on success. The
 * ShieldEvent flag and the fixed cell positions 2 to 7 are shared by all of these steps.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 通道配置界面
    /// </summary>
    [AppUI(Name = "RangeChannelListPageForm", Type = typeof(RangeChannelListPageForm))]
    public partial class RangeChannelListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Re-entry guard shared by the constructor, RenderUI, saveBtn_Click and
        /// dataGridView_CellValueChanged. While it is true, the save click and cell-change handlers
        /// do nothing, so cell values written by code don't start another server lookup, and a
        /// second click during a save is ignored.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Nothing in this class assigns this field except CloseUI, which clears it. It must
        /// therefore be set from outside before RenderUI or a save runs, and every server call
        /// below goes through it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// One NLog logger shared by all instances; the server calls log their start, success and
        /// failure through it.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 构造方法
        /// </summary>
        public RangeChannelListPageForm()
        {
            // The guard stays raised while the designer code builds the grid and its columns, and
            // it is dropped once the binding context is in place.
            ShieldEvent = true;
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first channel type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            ShieldEvent = false;
        }

        /// <summary>
        /// 展示时
        /// </summary>
        public void RenderUI()
        {
            // The guard is raised for the whole fill, so the cell values set while rows are built
            // don't reach dataGridView_CellValueChanged.
            ShieldEvent = true;
            // The form's Tag must be a JToken that carries the module's "Id" and "ModuleType". If
            // the Tag is anything else, the grid is left as it is.
            JToken jtoken = Tag as JToken;
            if (jtoken != null)
            {
                string moduleId = jtoken.Value<string>("Id");
                string moduleType = jtoken.Value<string>("ModuleType");
                log.Debug("调用数据库模块获取通道列表");
                JArray channelJArray = null;
                // channelJArray is set only inside the Success callback and is read right after
                // Request() returns. If that callback has not run by then, or the reply is not a
                // JArray, the list stays null and no rows are added.
                ServerClient.CreateRequest("/ChannelView/GetChannelList", moduleId).Success((channelListObject) =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                }).Request();
                // A null or empty list adds no rows and selects none. Rows are appended to the
                // grid as they stand, and nothing in this method removes earlier rows.
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    foreach (JToken channelJToken in channelJArray)
                    {
                        string iotype = channelJToken.Value<string>("IOType");
                        string preChannelType = channelJToken.Value<string>("ChannelType");
                        DataGridViewRow newRow = new DataGridViewRow();
                        // The row's Tag holds the channel token itself. The cell-change handler
                        // reads ModuleType and IOType from it, and CheckChannelList writes the
                        // edited values into it.
                        newRow.Tag = channelJToken;
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = channelJToken.Value<string>("Name");
                        // Cells are inserted at positions 0 to 7 in the order of the designer's
                        // columns: name, data type, channel type, lower, upper, unit, OPC and
                        // description. Every other method reads and writes cells by these numbers.
                        newRow.Cells.Insert(0, nameCell);
                        DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = channelJToken.Value<string>("DataType");
                        newRow.Cells.Insert(1, dataTypeCell);
                        // The combo cell shows each type's "Name" and stores its "Value", so its
                        // value is compared with the channel's stored ChannelType.
                        DataGridViewComboBoxCell channelTypeCell = new DataGridViewComboBoxCell();
                        channelTypeCell.ValueMember = "Value";
                        channelTypeCell.DisplayMember = "Name";
                        log.Debug("调用配置模块获取通道类型列表");
                        JArray channelTypeJArray = null;
                        // A separate type-list request is made for each channel, keyed on the
                        // module type, the channel's IO type and its stored channel type. Ten
                        // channels therefore cost eleven requests in all.
                        var channelTypeParam = new JObject();
                        channelTypeParam["ModuleType"] = moduleType;
                        channelTypeParam["IOType"] = iotype;
                        channelTypeParam["ChannelType"] = preChannelType;
                        ServerClient.CreateRequest("/ChannelType/GetChannelTypeList", channelTypeParam).Success((channelTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取通道类型列表");
                            channelTypeJArray = channelTypeListObject as JArray;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取通道类型列表");
                        }).Request();
                        JToken selectChannelTypeJToken = null;
                        if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                        {
                            // The table's columns are added without a type, so each field,
                            // OrderNumber included, is held as text.
                            DataTable channelTypeDataTable = new DataTable();
                            channelTypeDataTable.Columns.Add("OrderNumber");
                            channelTypeDataTable.Columns.Add("Name");
                            channelTypeDataTable.Columns.Add("Value");
                            channelTypeDataTable.Columns.Add("LowerLimit");
                            channelTypeDataTable.Columns.Add("UpperLimit");
                            channelTypeDataTable.Columns.Add("LimitUnit");
                            channelTypeDataTable.Columns.Add("Description");
                            foreach (JToken channelTypeJToken in channelTypeJArray)
                            {
                                DataRow channelTypeRow = channelTypeDataTable.NewRow();
                                string channelTypeName = channelTypeJToken.Value<string>("Name");
                                string channelTypeValue = channelTypeJToken.Value<string>("Value");
                                channelTypeRow["OrderNumber"] = channelTypeJToken.Value<int>("OrderNumber");
                                channelTypeRow["Name"] = channelTypeName;
                                channelTypeRow["Value"] = channelTypeValue;
                                channelTypeRow["LowerLimit"] = channelTypeJToken.Value<string>("LowerLimit");
                                channelTypeRow["UpperLimit"] = channelTypeJToken.Value<string>("UpperLimit");
                                channelTypeRow["LimitUnit"] = channelTypeJToken.Value<string>("LimitUnit");
                                channelTypeRow["Description"] = channelTypeJToken.Value<string>("Description");
                                channelTypeDataTable.Rows.Add(channelTypeRow);
                                // The type whose Value equals the stored ChannelType is remembered
                                // for the unit and description cells. If several entries match,
                                // the last one wins.
                                if (channelTypeValue == preChannelType)
                                {
                                    selectChannelTypeJToken = channelTypeJToken;
                                }
                            }
                            // A fresh table is bound to each row's cell, so rows don't share a
                            // type list.
                            channelTypeCell.DataSource = channelTypeDataTable;
                            // The value is set only when the list loaded. Otherwise the combo cell
                            // is left without a data source or value. Under Mono the cell holds the
                            // stored type's name.
                            channelTypeCell.Value = channelTypeCell.ValueFor(preChannelType);
                        }
                        // The combo cell is inserted even when no type list came back, so the
                        // positions of the later cells stay the same.
                        newRow.Cells.Insert(2, channelTypeCell);
                        DataGridViewTextBoxCell lowerLimitCell = new DataGridViewTextBoxCell();
                        // The limit cells take the channel's own stored limits, not the bounds of
                        // its type.
                        lowerLimitCell.Value = channelJToken.Value<string>("LowerLimit");
                        newRow.Cells.Insert(3, lowerLimitCell);
                        DataGridViewTextBoxCell upperLimitCell = new DataGridViewTextBoxCell();
                        upperLimitCell.Value = channelJToken.Value<string>("UpperLimit");
                        newRow.Cells.Insert(4, upperLimitCell);
                        DataGridViewTextBoxCell unitCell = new DataGridViewTextBoxCell();
                        // The unit and description cells stay empty when no type in the list
                        // matched the stored ChannelType.
                        if (selectChannelTypeJToken != null)
                        {
                            unitCell.Value = selectChannelTypeJToken.Value<string>("LimitUnit");
                        }
                        newRow.Cells.Insert(5, unitCell);
                        DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                        // The OPC value is read as a bool, so the check cell holds a bool, which
                        // CheckChannelList casts back on save.
                        opcCell.Value = channelJToken.Value<bool>("OPC");
                        newRow.Cells.Insert(6, opcCell);
                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        if (selectChannelTypeJToken != null)
                        {
                            descriptionCell.Value = selectChannelTypeJToken.Value<string>("Description");
                        }
                        newRow.Cells.Insert(7, descriptionCell);
                        dataGridView.Rows.Add(newRow);
                    }
                    // The first row is selected. This runs only inside the non-empty branch, so
                    // Rows[0] exists.
                    dataGridView.Rows[0].Selected = true;
                }
            }
            // The guard is dropped only after all rows are in place.
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查通道列表
        /// </summary>
        /// <returns>
        /// 通道列表
        /// </returns>
        private JArray CheckChannelList()
        {
            // Builds the save payload from the grid. It edits each row's Tag token in place and
            // collects those same tokens, so the grid's tags keep the edits even when the save
            // fails.
            JArray channelJArray = null;
            if (dataGridView.Rows.Count > 0)
            {
                channelJArray = new JArray();
                for (int i = 0, icnt = dataGridView.Rows.Count; i < icnt; i++)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[i];
                    // Rows whose Tag is not a JToken are skipped and leave nothing in the payload.
                    JToken channelJToken = dataGridViewRow.Tag as JToken;
                    if (channelJToken != null)
                    {
                        // The token's "Id" is copied into "ChannelId" on each save, and the
                        // original "Id" key is kept.
                        channelJToken["ChannelId"] = channelJToken.Value<string>("Id");
                        DataGridViewComboBoxCell channelTypeCell = (DataGridViewComboBoxCell)(dataGridViewRow.Cells[2]);
                        // The channel type is whatever ChosenValue() returns for the combo cell,
                        // taken as a string. Anything that is not a string becomes null.
                        channelJToken["ChannelType"] = channelTypeCell.ChosenValue() as string;
                        DataGridViewTextBoxCell lowerLimitCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[3]);
                        // The limits are sent as the cells' text. A cell holding null sends null.
                        channelJToken["LowerLimit"] = lowerLimitCell.Value as string;
                        DataGridViewTextBoxCell upperLimitCell = (DataGridViewTextBoxCell)(dataGridViewRow.Cells[4]);
                        channelJToken["UpperLimit"] = upperLimitCell.Value as string;
                        DataGridViewCheckBoxCell opcCell = (DataGridViewCheckBoxCell)(dataGridViewRow.Cells[6]);
                        // The check cell's value is cast straight to bool.
                        channelJToken["OPC"] = (bool)opcCell.Value;
                        channelJArray.Add(channelJToken);
                    }
                }
            }
            // Returns null both when the grid has no rows and when no row carried a token, and the
            // caller treats null as nothing to save.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            return null;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">
        /// 事件触发对象
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void RangeChannelListPageForm_Load(object sender, EventArgs e)
        {
            // Loading the form is what fills the grid, so the Tag and ServerClient must be set
            // before the form is shown.
            RenderUI();
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        /// <param name="sender">
        /// 事件触发对象
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void RangeChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close, including the one after a successful save, clears the client.
            CloseUI();
        }

        /// <summary>
        /// 表格单元格重绘时
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The sender is taken as the grid that raised the event, and its RowHeadersWidth
            // bounds the header area that is drawn in.
            var datagridView = sender as DataGridView;
            // Row numbers are one-based: the row at index 0 is labelled "1" and the row at index 9
            // is labelled "10".
            string rowIndex = (e.RowIndex + 1).ToString();
            var centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, datagridView.RowHeadersWidth, e.RowBounds.Height);
            // The number is drawn centred in the row-header strip, on the left of the row, in the
            // form's font.
            e.Graphics.DrawString(rowIndex, Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// 保存按钮被触发
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // A click while rows are loading, while a cell is being processed or while a save is
            // under way does nothing.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JArray channelJArray = CheckChannelList();
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    log.Debug("调用业务模块保存通道列表");
                    // On success the form closes, which raises FormClosing and so CloseUI. On
                    // error the form stays open with its edits, and the guard is dropped so the
                    // user can try again.
                    ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", channelJArray).Success((_) =>
                    {
                        log.Debug("业务模块成功保存通道列表");
                        Close();
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功保存通道列表");
                    }).Request();
                }
                // The guard is dropped whether or not anything was sent.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 单元格数值发送改变
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The cell values written below raise CellValueChanged again. The raised guard makes
            // those nested calls return at once, so a change is processed only once.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                try
                {
                // The changed row. Every column's change enters here, but the cells are rewritten
                // only for the channel type and the two limit columns.
                DataGridViewRow dataGridViewRow = dataGridView.Rows[e.RowIndex];
                JToken channelJToken = dataGridViewRow.Tag as JToken;
                if (channelJToken != null)
                {
                    // ModuleType is read from the row's channel token, not from the form's Tag.
                    string moduleType = channelJToken.Value<string>("ModuleType");
                    string iotype = channelJToken.Value<string>("IOType");
                    DataGridViewComboBoxCell channelTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                    if (channelTypeCell != null)
                    {
                        // The type currently chosen in cell 2 is used whichever column changed, so
                        // limit edits are checked against the row's current type.
                        string channelType = channelTypeCell.ChosenValue() as string;
                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        var channelTypeParam = new JObject();
                        channelTypeParam["ModuleType"] = moduleType;
                        channelTypeParam["IOType"] = iotype;
                        channelTypeParam["ChannelType"] = channelType;
                        // Fetches the single chosen type with its bounds, unit and description. If
                        // the reply is missing or failed, the token stays null and no cell is
                        // changed.
                        ServerClient.CreateRequest("/ChannelType/GetChannelType", channelTypeParam).Success((channelTypeObject) =>
                        {
                            log.Debug("配置模块成功获取通道类型");
                            channelTypeJToken = channelTypeObject as JToken;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取通道类型");
                        }).Request();
                        if (channelTypeJToken != null)
                        {
                            // A new type overwrites the row's limits, unit and description with
                            // the type's values, so limits typed by the user are discarded.
                            if (e.ColumnIndex == 2)
                            {
                                DataGridViewTextBoxCell lowerLimitCell = dataGridViewRow.Cells[3] as DataGridViewTextBoxCell;
                                lowerLimitCell.Value = channelTypeJToken.Value<string>("LowerLimit");
                                DataGridViewTextBoxCell upperLimitCell = dataGridViewRow.Cells[4] as DataGridViewTextBoxCell;
                                upperLimitCell.Value = channelTypeJToken.Value<string>("UpperLimit");
                                DataGridViewTextBoxCell unitCell = dataGridViewRow.Cells[5] as DataGridViewTextBoxCell;
                                unitCell.Value = channelTypeJToken.Value<string>("LimitUnit");
                                DataGridViewTextBoxCell descriptionCell = dataGridViewRow.Cells[7] as DataGridViewTextBoxCell;
                                descriptionCell.Value = channelTypeJToken.Value<string>("Description");
                            }
                            else if (e.ColumnIndex == 3 || e.ColumnIndex == 4)
                            {
                                // Limit edits are compared with the type's bounds. The cell texts
                                // and the bounds are parsed as int below, and text that does not
                                // parse lands in the catch.
                                DataGridViewTextBoxCell lowerLimitCell = dataGridViewRow.Cells[3] as DataGridViewTextBoxCell;
                                string lowerLimit = lowerLimitCell.Value as string;
                                DataGridViewTextBoxCell upperLimitCell = dataGridViewRow.Cells[4] as DataGridViewTextBoxCell;
                                string upperLimit = upperLimitCell.Value as string;
                                string preLowerLimit = channelTypeJToken.Value<string>("LowerLimit");
                                string preUperLimit = channelTypeJToken.Value<string>("UpperLimit");
                                // A cleared cell holds null (an empty text under Mono), and an
                                // edit can only clear one cell at a time. When both cells are
                                // cleared, both go back to the type's bounds.
                                if (string.IsNullOrEmpty(lowerLimit))
                                {
                                    if (string.IsNullOrEmpty(upperLimit))
                                    {
                                        lowerLimitCell.Value = preLowerLimit;
                                        upperLimitCell.Value = preUperLimit;
                                    }
                                    else
                                    {
                                        // Only the upper limit is given. With type bounds -10 and
                                        // 100: upper 50 sets the lower to -10, upper 150 gives -10
                                        // and 100, and upper -20 gives -10 for both.
                                        int iupper = int.Parse(upperLimit);
                                        int iprelower = int.Parse(preLowerLimit);
                                        if (iupper < iprelower)
                                        {
                                            lowerLimitCell.Value = preLowerLimit;
                                            upperLimitCell.Value = preLowerLimit;
                                        }
                                        else
                                        {
                                            // The type's upper bound is parsed only on this path,
                                            // after the upper value is known to be at or above the
                                            // lower bound.
                                            int ipreuper = int.Parse(preUperLimit);
                                            if (iupper > ipreuper)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                            else
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // All three numbers are parsed before the upper cell is
                                    // checked, so an unparsable type bound fails here even when
                                    // the upper cell is empty.
                                    int ilower = int.Parse(lowerLimit);
                                    int iprelower = int.Parse(preLowerLimit);
                                    int ipreuper = int.Parse(preUperLimit);
                                    if (string.IsNullOrEmpty(upperLimit))
                                    {
                                        // With only the lower limit given, the upper cell is set
                                        // to preUperLimit, or both to preLowerLimit when the lower
                                        // is out of range. For example, lower 5 gives 5 with an
                                        // upper of 100, and lower 200 or lower -20 gives both -10.
                                        if (ilower > ipreuper)
                                        {
                                            lowerLimitCell.Value = preLowerLimit;
                                            upperLimitCell.Value = preLowerLimit;
                                        }
                                        else
                                        {
                                            if (ilower < iprelower)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                                upperLimitCell.Value = preLowerLimit;
                                            }
                                            else
                                            {
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Both limits are given. Each one is clamped to the type's
                                        // bounds, and a pair given in reverse order is swapped
                                        // first.
                                        int iupper = int.Parse(upperLimit);
                                        if (iupper < ilower)
                                        {
                                            // The two values are swapped, for example lower 120
                                            // and upper 30 become 30 and 120.
                                            var temp = ilower;
                                            ilower = iupper;
                                            iupper = temp;
                                            // The smaller value is clamped first: below the bound
                                            // it becomes -10, above the upper bound both cells
                                            // become 100, and otherwise it is kept.
                                            if (ilower < iprelower)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                                upperLimitCell.Value = iupper.ToString();
                                            }
                                            else if (ilower > ipreuper)
                                            {
                                                lowerLimitCell.Value = preUperLimit;
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                            else
                                            {
                                                lowerLimitCell.Value = ilower.ToString();
                                            }
                                            // The larger value is then clamped, and this can
                                            // overwrite what the step above wrote. Lower -20 and
                                            // upper -50 first give -10 and -20, and then both
                                            // become -10 because -20 is below -10.
                                            if (iupper > ipreuper)
                                            {
                                                // The lower cell is written again as the smaller
                                                // value clamped into the bounds. Lower 120 and upper
                                                // 30 end as 30 and 100. Lower 300 and upper 200 end
                                                // as 100 and 100.
                                                lowerLimitCell.Value = Math.Min(Math.Max(ilower, iprelower), ipreuper).ToString();
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                            else if (iupper < iprelower)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                                upperLimitCell.Value = preLowerLimit;
                                            }
                                            else
                                            {
                                                upperLimitCell.Value = iupper.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // A pair already in order is clamped on each side.
                                            // Lower -20 and upper 50 give -10 and 50, lower 5 and
                                            // upper 200 give 5 and 100, and lower 120 and upper
                                            // 150 give 100 and 100.
                                            if (ilower < iprelower)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                            }
                                            else if (ilower > ipreuper)
                                            {
                                                lowerLimitCell.Value = preUperLimit;
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                            if (iupper > ipreuper)
                                            {
                                                upperLimitCell.Value = preUperLimit;
                                            }
                                            else if (iupper < iprelower)
                                            {
                                                lowerLimitCell.Value = preLowerLimit;
                                                upperLimitCell.Value = preLowerLimit;
                                            }
                                            else
                                            {
                                                //保持不变
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    // A limit that is no whole number in range is emptied, so that it takes back
                    // the type's limit as an emptied cell does.
                    log.Error(ex, "通道上下限不是有效整数");
                    // The cell whose change raised the event is the one emptied, which may not be
                    // the cell that failed to parse.
                    DataGridViewCell limitCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    // Only a non-empty cell is emptied. The guard is dropped first, so emptying
                    // the cell runs this handler again and takes the empty-cell path, which writes
                    // the type's bounds back.
                    if (!string.IsNullOrEmpty(limitCell.Value as string))
                    {
                        ShieldEvent = false;
                        limitCell.Value = "";
                    }
                }
                // The guard is cleared after the limits are checked, also when a limit is no
                // valid integer.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 单元格被打开编辑时
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses one text-box editing control across text cells. The combo and check
            // cells give other control types, which this handler leaves alone.
            DataGridViewTextBoxEditingControl textBoxEditingControl = e.Control as DataGridViewTextBoxEditingControl;
            if (textBoxEditingControl != null)
            {
                if (dataGridView.CurrentCell.ColumnIndex == 3 || dataGridView.CurrentCell.ColumnIndex == 4)
                {
                    // The Tag marks that the key handlers are already attached to this reused
                    // control, so they are added only once however many times a limit cell is
                    // opened.
                    if (textBoxEditingControl.Tag == null)
                    {
                        textBoxEditingControl.Tag = dataGridView.CurrentCell.ColumnIndex;
                        textBoxEditingControl.KeyPress += new KeyPressEventHandler(TextBoxEditingControl_KeyPress);
                        textBoxEditingControl.KeyUp += new KeyEventHandler(TextBoxEditingControl_KeyUp);
                        // The input method is turned off while a limit cell is edited, so only the
                        // key filter below decides which characters are typed.
                        textBoxEditingControl.ImeMode = ImeMode.Disable;
                    }
                }
                else
                {
                    // For any other text column the mark is cleared, the handlers are detached and
                    // the input method is given back, so that column accepts free text.
                    textBoxEditingControl.Tag = null;
                    textBoxEditingControl.KeyPress -= new KeyPressEventHandler(TextBoxEditingControl_KeyPress);
                    textBoxEditingControl.KeyUp -= new KeyEventHandler(TextBoxEditingControl_KeyUp);
                    textBoxEditingControl.ImeMode = ImeMode.NoControl;
                }
            }
        }

        /// <summary>
        /// 在文本编辑框某个按键按下时执行Ctrl+V和Ctrl+C检查
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void TextBoxEditingControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Handles Ctrl+V by hand. The pasted text is inserted only if it is a whole integer,
            // and then it replaces the current selection.
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                string text = Clipboard.GetText();
                if (text != null && text.Length > 0)
                {
                    // The pattern takes "0", a positive number without a leading zero, or a minus
                    // sign followed by a digit from 1 to 9. "-12", "0" and "340" pass, while
                    // "012", "-0", "1.5" and "+3" are ignored.
                    if (Regex.IsMatch(text, "(^-[1-9][0-9]*$)|(^0$)|(^[1-9][0-9]*$)"))
                    {
                        DataGridViewTextBoxEditingControl textBoxEditingControl = sender as DataGridViewTextBoxEditingControl;
                        if (textBoxEditingControl != null)
                        {
                            string preText = textBoxEditingControl.Text;
                            if (preText != null && preText.Length > 0)
                            {
                                int selectionStart = textBoxEditingControl.SelectionStart;
                                int selectionLength = textBoxEditingControl.SelectionLength;
                                // A negative number is pasted only when the selection starts at
                                // position 0, so that the minus sign lands first. Otherwise the
                                // paste does nothing.
                                if (text.StartsWith("-"))
                                {
                                    if (selectionStart == 0)
                                    {
                                        // The selection is replaced and the rest of the text is
                                        // kept. "25" with the caret at 0 and "-3" on the clipboard
                                        // gives "-325".
                                        string lastFirstText = preText.Substring(selectionStart + selectionLength);
                                        string finalText = text + lastFirstText;
                                        textBoxEditingControl.Text = finalText;
                                        textBoxEditingControl.SelectionStart = finalText.Length;
                                    }
                                }
                                else
                                {
                                    // A positive number goes in at the caret in place of the
                                    // selection. "25" with the caret at 1 and "7" pasted gives
                                    // "275". The caret then moves to the end.
                                    string lastFirstText = preText.Substring(0, selectionStart);
                                    string lastLastText = preText.Substring(selectionStart + selectionLength);
                                    string finalText = lastFirstText + text + lastLastText;
                                    textBoxEditingControl.Text = finalText;
                                    textBoxEditingControl.SelectionStart = finalText.Length;
                                }
                            }
                            else
                            {
                                // An empty box simply takes the clipboard text.
                                textBoxEditingControl.Text = text;
                                textBoxEditingControl.SelectionStart = text.Length;
                            }
                        }
                    }
                }
            }
            else if (e.KeyData == (Keys.C | Keys.Control))
            {
                // Ctrl+C copies the selected text only when something is selected, and it leaves
                // the clipboard untouched otherwise.
                DataGridViewTextBoxEditingControl textBoxEditingControl = sender as DataGridViewTextBoxEditingControl;
                if (textBoxEditingControl != null)
                {
                    string text = textBoxEditingControl.SelectedText;
                    if (text != null && text.Length > 0)
                    {
                        Clipboard.SetText(text);
                    }
                }
            }
        }

        /// <summary>
        /// 在文本编辑框某个按键按下时执行控制按键检查
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void TextBoxEditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, Enter, Backspace and '-' get through. Control characters such as those
            // of Ctrl+V and Ctrl+C fall into the rejected set here, and the KeyUp handler carries
            // out pasting and copying itself.
            if (!char.IsNumber(e.KeyChar) && e.KeyChar != (char)(Keys.Enter) && e.KeyChar != (char)(Keys.Back) && e.KeyChar != '-')
            {
                e.Handled = true;
            }
            else
            {
                // A minus sign is accepted only with nothing before the caret. It is refused in
                // front of a leading '0', so "12" becomes "-12" but "0" never becomes "-0".
                if (e.KeyChar == '-')
                {
                    DataGridViewTextBoxEditingControl textBoxEditingControl = sender as DataGridViewTextBoxEditingControl;
                    if (textBoxEditingControl != null)
                    {
                        string text = textBoxEditingControl.Text;
                        if (text != null && text.Length > 0)
                        {
                            string firstText = text.Substring(0, textBoxEditingControl.SelectionStart);
                            if (firstText != null && firstText.Length > 0)
                            {
                                e.Handled = true;
                            }
                            else
                            {
                                string lastText = text.Substring(textBoxEditingControl.SelectionStart + textBoxEditingControl.SelectionLength);
                                if (lastText.StartsWith("0"))
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
                else if (e.KeyChar == '0')
                {
                    // A zero is refused when the text is "0" or "-", when the caret is at the
                    // start with text after it (no "012"), and right after a lone "0" or "-". An
                    // empty box accepts it as "0".
                    DataGridViewTextBoxEditingControl textBoxEditingControl = sender as DataGridViewTextBoxEditingControl;
                    if (textBoxEditingControl != null)
                    {
                        string text = textBoxEditingControl.Text;
                        if (text != null && text.Length > 0)
                        {
                            if (text == "0")
                            {
                                e.Handled = true;
                            }
                            else if (text == "-")
                            {
                                e.Handled = true;
                            }
                            else
                            {
                                string firstText = text.Substring(0, textBoxEditingControl.SelectionStart);
                                string lastText = text.Substring(textBoxEditingControl.SelectionStart + textBoxEditingControl.SelectionLength);
                                if (firstText == null || firstText.Length < 1)
                                {
                                    if (lastText != null && lastText.Length > 0)
                                    {
                                        e.Handled = true;
                                    }
                                }
                                else
                                {
                                    if (firstText == "0")
                                    {
                                        e.Handled = true;
                                    }
                                    else if (firstText == "-")
                                    {
                                        e.Handled = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other allowed key, whether a digit from 1 to 9, Enter or Backspace,
                    // first clears a lone "0". Typing "5" over "0" therefore gives "5" rather than
                    // "05".
                    DataGridViewTextBoxEditingControl textBoxEditingControl = sender as DataGridViewTextBoxEditingControl;
                    if (textBoxEditingControl != null)
                    {
                        string text = textBoxEditingControl.Text;
                        if (text != null && text.Length > 0)
                        {
                            if (text == "0")
                            {
                                textBoxEditingControl.Text = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在表格被某个按键按下时执行Ctrl+V和Ctrl+C检查
        /// </summary>
        /// <param name="sender">
        /// 事件发送者
        /// </param>
        /// <param name="e">
        /// 事件参数
        /// </param>
        private void dataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            // The grid's own KeyUp handles pasting into a selected limit cell that is not open for
            // editing.
            DataGridViewTextBoxCell textBoxCell = dataGridView.CurrentCell as DataGridViewTextBoxCell;
            if (textBoxCell != null)
            {
                if (textBoxCell.ColumnIndex == 3 || textBoxCell.ColumnIndex == 4)
                {
                    if (e.KeyData == (Keys.V | Keys.Control))
                    {
                        string text = Clipboard.GetText();
                        if (text != null && text.Length > 0)
                        {
                            if (Regex.IsMatch(text, "(^-[1-9][0-9]*$)|(^0$)|(^[1-9][0-9]*$)"))
                            {
                                // Setting the cell's Value raises CellValueChanged, so a pasted
                                // limit is clamped to the type's bounds in the same way as a typed
                                // one.
                                textBoxCell.Value = text;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void CloseUI()
        {
            // Drops the client reference. Any server call made after this would find the field
            // null.
            ServerClient = null;
        }
    }
}

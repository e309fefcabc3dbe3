/*
 * Shows the channels of one module, named by the JSON in the form's Tag, in a grid where each
 * channel's type, wave filter, limits and OPC flag can be edited, and sends the edited list back
 * to the server. RenderUI runs on Load. It fetches the channel list and, for each channel, the
 * types its combo cell offers, and each row keeps its channel JSON in Tag. A change to any cell
 * asks the server for the row's current type, and a change to the type or a limit resets or clamps
 * the limits to that type's range. Key handlers keep the limit editors to integer-like input. The
 * ShieldEvent flag is shared by all the handlers, so cell writes made by code are not handled as
 * user edits; the save button gathers the rows with CheckChannelList, posts them and closes the
 * form on success.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "AI710ChannelListPageForm", Type = typeof(AI710ChannelListPageForm))]
    public partial class AI710ChannelListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set while code itself changes the grid or a save runs. The cell and save handlers do
        /// nothing while it is true, which keeps a handler's own cell writes from re-entering it.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Client for every server request here; CloseUI sets it to null when the form closes.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public AI710ChannelListPageForm()
        {
            // Held true through InitializeComponent so that any cell events raised while the
            // designer code builds the grid are ignored.
            ShieldEvent = true;

            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first channel type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();

            ShieldEvent = false;
        }

        /// <summary>
        /// Fills the grid from the server with ShieldEvent held, so adding rows and setting cell
        /// values does not run the cell handler. Nothing is shown unless Tag holds a JToken. Each
        /// request's result is read right after Request() returns, so only a Success callback that
        /// has run by then supplies data; after an Error the variable stays null.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            // Tag carries the module JSON. Its Id selects the channels, and its ModuleType goes
            // into each type-list query.
            JToken ownerJToken = Tag as JToken;
            if (ownerJToken != null)
            {
                string moduleId = ownerJToken.Value<string>("Id");
                string moduleType = ownerJToken.Value<string>("ModuleType");

                log.Debug("调用数据库模块获取通道列表");
                JArray channelJArray = null;
                // The channel list is asked for by the module Id alone.
                ServerClient.CreateRequest("/ChannelView/GetChannelList", moduleId)
                 .Success(
                    (channelListObject) =>
                    {
                        log.Debug("数据库模块成功获取通道列表");
                        channelJArray = channelListObject as JArray;
                    }
                 ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道列表");
                    }
                 ).Request();
                // An empty or failed channel list adds no rows and selects none, which also keeps
                // Rows[0] below from being read on an empty grid.
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    foreach (JToken channelJToken in channelJArray)
                    {
                        string ioType = channelJToken.Value<string>("IOType");
                        string channelType = channelJToken.Value<string>("ChannelType");

                        // Cells are inserted in the designer's column order: 0 name, 1 data type,
                        // 2 channel type, 3 wave filter, 4 lower, 5 upper, 6 OPC and 7
                        // description. CheckChannelList and the cell handlers read cells by these
                        // indices. The channel JSON stays in Tag so that saving can update and
                        // send it.
                        DataGridViewRow row = new DataGridViewRow();
                        row.Tag = channelJToken;

                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = channelJToken.Value<string>("Name");
                        row.Cells.Insert(0, nameCell);

                        DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = channelJToken.Value<string>("DataType");
                        row.Cells.Insert(1, dataTypeCell);

                        DataGridViewComboBoxCell channelTypeCell = new DataGridViewComboBoxCell();
                        // The combo stores a type's Value and shows its Name, both taken from the
                        // DataTable columns built below.
                        channelTypeCell.ValueMember = "Value";
                        channelTypeCell.DisplayMember = "Name";
                        log.Debug("调用配置模块获取通道类型列表");
                        JArray channelTypeJArray = null;
                        // The type list is asked for per channel, keyed by the module type, the
                        // channel's IO type and its current type, so each row can offer a
                        // different list.
                        JToken parameterJToken = new JObject();
                        parameterJToken["ModuleType"] = moduleType;
                        parameterJToken["IOType"] = ioType;
                        parameterJToken["ChannelType"] = channelType;
                        ServerClient.CreateRequest("/ChannelType/GetChannelTypeList", parameterJToken)
                         .Success(
                             (channelTypeListObject) =>
                             {
                                 log.Debug("配置模块成功获取通道类型列表");
                                 channelTypeJArray = channelTypeListObject as JArray;
                             }
                         ).Error(
                            (ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型列表");
                            }
                         ).Request();
                        // Keeps the type whose Value equals the channel's stored type. If several
                        // match, the last one wins, and its Description fills the description
                        // cell.
                        JToken catchChannelTypeJToken = null;
                        // When no types are returned, the combo cell gets no DataSource and no
                        // value, and the description stays empty.
                        if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                        {
                            // Columns are added without a type, so each is a string column;
                            // OrderNumber is read as an int and stored as its text.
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
                                DataRow channelTypeDataRow = channelTypeDataTable.NewRow();
                                string channelTypeName = channelTypeJToken.Value<string>("Name");
                                string channelTypeValue = channelTypeJToken.Value<string>("Value");
                                channelTypeDataRow["OrderNumber"] = channelTypeJToken.Value<int>("OrderNumber");
                                channelTypeDataRow["Name"] = channelTypeName;
                                channelTypeDataRow["Value"] = channelTypeValue;
                                channelTypeDataRow["LowerLimit"] = channelTypeJToken.Value<string>("LowerLimit");
                                channelTypeDataRow["UpperLimit"] = channelTypeJToken.Value<string>("UpperLimit");
                                channelTypeDataRow["LimitUnit"] = channelTypeJToken.Value<string>("LimitUnit");
                                channelTypeDataRow["Description"] = channelTypeJToken.Value<string>("Description");
                                channelTypeDataTable.Rows.Add(channelTypeDataRow);
                                if (channelTypeValue == channelType)
                                {
                                    catchChannelTypeJToken = channelTypeJToken;
                                }
                            }
                            // The value is set after the DataSource so it is matched against the
                            // "Value" column rather than the display name (under Mono the cell holds
                            // the name of the entry whose Value is the stored type).
                            channelTypeCell.DataSource = channelTypeDataTable;
                            channelTypeCell.Value = channelTypeCell.ValueFor(channelType);
                        }
                        row.Cells.Insert(2, channelTypeCell);

                        DataGridViewTextBoxCell waveFilterCell = new DataGridViewTextBoxCell();
                        waveFilterCell.Value = channelJToken.Value<string>("WaveFilter");
                        row.Cells.Insert(3, waveFilterCell);

                        DataGridViewTextBoxCell lowerCell = new DataGridViewTextBoxCell();
                        lowerCell.Value = channelJToken.Value<string>("LowerLimit");
                        row.Cells.Insert(4, lowerCell);

                        DataGridViewTextBoxCell upperCell = new DataGridViewTextBoxCell();
                        upperCell.Value = channelJToken.Value<string>("UpperLimit");
                        row.Cells.Insert(5, upperCell);

                        DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                        // OPC is stored as a bool, which CheckChannelList casts back.
                        opcCell.Value = channelJToken.Value<bool>("OPC");
                        row.Cells.Insert(6, opcCell);

                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        if (catchChannelTypeJToken != null)
                        {
                            descriptionCell.Value = catchChannelTypeJToken.Value<string>("Description");
                        }
                        row.Cells.Insert(7, descriptionCell);

                        dataGridView.Rows.Add(row);
                    }
                    dataGridView.Rows[0].Selected = true;
                }
            }

            // Released only at the end, so none of the cell writes above are treated as user
            // edits.
            ShieldEvent = false;
        }

        /// <summary>
        /// Called from FormClosing, including the Close() after a successful save; it drops the
        /// client reference.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
        }

        /// <summary>
        /// Writes the grid's editable values back into each row's channel JSON and collects them
        /// for saving. The JTokens are the ones kept in row.Tag, so they are changed in place.
        /// Returns null, not an empty array, when the grid has no rows or no row has a JToken tag.
        /// </summary>
        private JArray CheckChannelList()
        {
            JArray channelJArray = null;
            if (dataGridView.Rows.Count > 0)
            {
                channelJArray = new JArray();
                for (int i = 0, n = dataGridView.Rows.Count; i < n; i++)
                {
                    DataGridViewRow row = dataGridView.Rows[i];
                    JToken rowJToken = row.Tag as JToken;
                    if (rowJToken != null)
                    {
                        // The channel's Id is copied to ChannelId as well, so the sent JSON
                        // carries both.
                        rowJToken["ChannelId"] = rowJToken.Value<string>("Id");

                        DataGridViewCell channelTypeCell = row.Cells[2];
                        // Whatever ChosenValue returns becomes ChannelType if it is a string; any
                        // other result becomes null. Column 7, the description, is never copied
                        // back.
                        rowJToken["ChannelType"] = channelTypeCell.ChosenValue() as string;

                        DataGridViewCell waveFilterCell = row.Cells[3];
                        // The text cells are read with "as string", so an empty cell or a
                        // non-string value gives null.
                        rowJToken["WaveFilter"] = waveFilterCell.Value as string;

                        DataGridViewCell lowerCell = row.Cells[4];
                        rowJToken["LowerLimit"] = lowerCell.Value as string;

                        DataGridViewCell upperCell = row.Cells[5];
                        rowJToken["UpperLimit"] = upperCell.Value as string;

                        DataGridViewCell opcCell = row.Cells[6];
                        // The OPC cell is cast straight to bool, matching the bool that RenderUI
                        // put there.
                        rowJToken["OPC"] = (bool)(opcCell.Value);

                        channelJArray.Add(rowJToken);
                    }
                }
            }
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            return null;
        }

        /// <summary>
        /// Rendering waits for Load, so Tag and ServerClient are read at that point rather than in
        /// the constructor.
        /// </summary>
        private void AI710ChannelListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void AI710ChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Draws each row's 1-based number, centred in the row header: RowIndex 0 shows "1" and
        /// RowIndex 9 shows "10". The rectangle spans the header width and the row height at the
        /// row's left edge, and the form's Font is used.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            string rowIdx = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIdx, Font, SystemBrushes.ControlText, rectangle, stringFormat);
        }

        /// <summary>
        /// Does nothing while ShieldEvent is set. The flag stays set through the request, so cell
        /// changes made in that time are not handled. With nothing to save, no request is made.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JArray channelJArray = CheckChannelList();
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    log.Debug("调用业务模块保存通道列表");
                    ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", channelJArray)
                     .Success(
                        (_) =>
                        {
                            log.Debug("业务模块成功保存通道列表");
                            // The form closes only on success, so after an error it stays open
                            // with the edits. Close() raises FormClosing, which calls CloseUI.
                            Close();
                        }
                     ).Error(
                        (ex) =>
                        {
                            log.Error(ex, "业务模块未能成功保存通道列表");
                        }
                     ).Request();
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Reacts to each committed cell change made outside rendering by asking the server for the
        /// row's current type. When column 2 (the type) changed, it loads that type's limits and
        /// description; when column 4 or 5 (a limit) changed, it brings both limits within the
        /// type's range. Changes in other columns still make the request but alter nothing. The
        /// handler's own writes raise this event again, and ShieldEvent, set here, turns those
        /// away.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                try
                {
                DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                JToken rowModelJToken = row.Tag as JToken;
                if (rowModelJToken != null)
                {
                    // ModuleType is read here from the row's channel JSON, whereas RenderUI took
                    // it from the module in Tag.
                    string moduleType = rowModelJToken.Value<string>("ModuleType");
                    string ioType = rowModelJToken.Value<string>("IOType");
                    DataGridViewComboBoxCell channelTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                    if (channelTypeCell != null)
                    {
                        // The type sent is whatever the combo holds now, so after a limit edit the
                        // row's current type, not the one loaded, sets the range.
                        string channelType = channelTypeCell.ChosenValue() as string;
                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        JToken parameterJToken = new JObject();
                        parameterJToken["ModuleType"] = moduleType;
                        parameterJToken["IOType"] = ioType;
                        parameterJToken["ChannelType"] = channelType;
                        ServerClient.CreateRequest("/ChannelType/GetChannelType", parameterJToken)
                         .Success(
                            (channelTypeObject) =>
                            {
                                log.Debug("配置模块成功获取通道类型");
                                channelTypeJToken = channelTypeObject as JToken;
                            }
                         ).Error(
                            (ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型");
                            }
                         ).Request();

                        // A failed or empty reply leaves every cell as the user left it.
                        if (channelTypeJToken != null)
                        {
                            // A new type replaces both limits and the description outright,
                            // discarding any limits typed for the old type.
                            if (e.ColumnIndex == 2)
                            {
                                DataGridViewTextBoxCell lowerCell = row.Cells[4] as DataGridViewTextBoxCell;
                                lowerCell.Value = channelTypeJToken.Value<string>("LowerLimit");
                                DataGridViewTextBoxCell upperCell = row.Cells[5] as DataGridViewTextBoxCell;
                                upperCell.Value = channelTypeJToken.Value<string>("UpperLimit");
                                DataGridViewTextBoxCell descriptionCell = row.Cells[7] as DataGridViewTextBoxCell;
                                descriptionCell.Value = channelTypeJToken.Value<string>("Description");
                            }
                            else if (e.ColumnIndex == 4 || e.ColumnIndex == 5)
                            {
                                DataGridViewTextBoxCell lowerCell = row.Cells[4] as DataGridViewTextBoxCell;
                                string _lowerLimit = lowerCell.Value as string;
                                DataGridViewTextBoxCell upperCell = row.Cells[5] as DataGridViewTextBoxCell;
                                string _upperLimit = upperCell.Value as string;

                                // The type's limits arrive as strings. They are parsed only in the
                                // branches that compare, so a non-number there surfaces as the
                                // FormatException handled below.
                                string limitLower = channelTypeJToken.Value<string>("LowerLimit");
                                string limitUpper = channelTypeJToken.Value<string>("UpperLimit");
                                // The worked examples below assume the type's range is 0 to 100.
                                // Empty cells hold null (an empty text under Mono), so those
                                // checks decide the branch.
                                // Both empty gives 0 and 100.
                                if (string.IsNullOrEmpty(_lowerLimit))
                                {
                                    if (string.IsNullOrEmpty(_upperLimit))
                                    {
                                        lowerCell.Value = limitLower;
                                        upperCell.Value = limitUpper;
                                    }
                                    else
                                    {
                                        // Only the upper limit is given. Below the range, both
                                        // become the minimum (-5 gives 0 and 0). Above it, both
                                        // reset (150 gives 0 and 100). Inside it, the lower is
                                        // filled with the minimum (50 gives 0 and 50).
                                        int _upper = int.Parse(_upperLimit);
                                        int _limitLower = int.Parse(limitLower);
                                        if (_upper < _limitLower)
                                        {
                                            lowerCell.Value = limitLower;
                                            upperCell.Value = limitLower;
                                        }
                                        else
                                        {
                                            int _limitUpper = int.Parse(limitUpper);
                                            if (_upper > _limitUpper)
                                            {
                                                lowerCell.Value = limitLower;
                                                upperCell.Value = limitUpper;
                                            }
                                            else
                                            {
                                                lowerCell.Value = limitLower;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With a lower limit given, all three values are parsed before
                                    // the upper is looked at, so a bad type limit fails here even
                                    // when the upper is empty.
                                    int _lower = int.Parse(_lowerLimit);
                                    int _limitLower = int.Parse(limitLower);
                                    int _limitUpper = int.Parse(limitUpper);
                                    // Only the lower limit is given. Outside the range, both
                                    // become the minimum (150 or -5 gives 0 and 0). Inside it, the
                                    // upper is filled with the maximum (20 gives 20 and 100).
                                    if (string.IsNullOrEmpty(_upperLimit))
                                    {
                                        if (_lower > _limitUpper)
                                        {
                                            lowerCell.Value = limitLower;
                                            upperCell.Value = limitLower;
                                        }
                                        else
                                        {
                                            if (_lower < _limitLower)
                                            {
                                                lowerCell.Value = limitLower;
                                                upperCell.Value = limitLower;
                                            }
                                            else
                                            {
                                                upperCell.Value = limitUpper;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int _upper = int.Parse(_upperLimit);
                                        // Reversed limits are swapped and then clamped; the lower
                                        // pass writes first and the upper pass can overwrite it.
                                        // Lower 80, upper 30 swaps to 30 and 80, both in range,
                                        // giving 30 and 80. Lower 150, upper -10 swaps to -10 and
                                        // 150: the first pass sets 0 and 150, and the second,
                                        // seeing 150 over the maximum, sets min(max(-10,0),100) =
                                        // 0 and 100.
                                        if (_upper < _lower)
                                        {
                                            int temp = _lower;
                                            _lower = _upper;
                                            _upper = temp;
                                            if (_lower < _limitLower)
                                            {
                                                lowerCell.Value = limitLower;
                                                upperCell.Value = _upper.ToString();
                                            }
                                            else if (_lower > _limitUpper)
                                            {
                                                lowerCell.Value = limitUpper;
                                                upperCell.Value = limitUpper;
                                            }
                                            else
                                            {
                                                lowerCell.Value = _lower.ToString();
                                            }

                                            if (_upper > _limitUpper)
                                            {
                                                // The lower is clamped again because the first pass
                                                // may have left it at the top. For example, 200 and
                                                // 150 swap to 150 and 200, the first pass writes 100
                                                // and 100, and this gives min(max(150,0),100) = 100
                                                // with upper 100.
                                                lowerCell.Value = Math.Min(Math.Max(_lower, _limitLower), _limitUpper).ToString();
                                                upperCell.Value = limitUpper;
                                            }
                                            else if (_upper < _limitLower)
                                            {
                                                // Both values below the range after the swap, as
                                                // with -5 and -20, collapse to the minimum: 0 and 0.
                                                lowerCell.Value = limitLower;
                                                upperCell.Value = limitLower;
                                            }
                                            else
                                            {
                                                upperCell.Value = _upper.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // Limits already in order are clamped end by end, and
                                            // ends inside the range are left untouched: -5 and 50
                                            // give 0 and 50, 20 and 150 give 20 and 100, 150 and
                                            // 200 give 100 and 100, and -20 and -5 give 0 and 0.
                                            if (_lower < _limitLower)
                                            {
                                                lowerCell.Value = limitLower;
                                            }
                                            else if (_lower > _limitUpper)
                                            {
                                                lowerCell.Value = limitUpper;
                                                upperCell.Value = limitUpper;
                                            }

                                            if (_upper > _limitUpper)
                                            {
                                                upperCell.Value = limitUpper;
                                            }
                                            else if (_upper < _limitLower)
                                            {
                                                lowerCell.Value = limitLower;
                                                upperCell.Value = limitLower;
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
                    // Only the edited cell is cleared. ShieldEvent is dropped first so that this
                    // write is handled again and goes down the empty-cell branch. A cell that
                    // already holds empty text is left alone, which keeps the retry from repeating
                    // when the type's own limits do not parse.
                    DataGridViewCell limitCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (!string.IsNullOrEmpty(limitCell.Value as string))
                    {
                        ShieldEvent = false;
                        limitCell.Value = "";
                    }
                }

                // Also reached after the re-entered call from the catch has reset the flag.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// The grid reuses one text editing control across cells. Handlers are attached once when
        /// that control opens on columns 3 to 5, marked by a non-null Tag, and are removed with the
        /// Tag cleared when it opens on another text column; without the mark, each edit would add
        /// another pair. IME input is turned off on those columns.
        /// </summary>
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewTextBoxEditingControl udtbec = e.Control as DataGridViewTextBoxEditingControl;
            if (udtbec != null)
            {
                if (dataGridView.CurrentCell.ColumnIndex == 3 || dataGridView.CurrentCell.ColumnIndex == 4 || dataGridView.CurrentCell.ColumnIndex == 5)
                {
                    if (udtbec.Tag == null)
                    {
                        udtbec.Tag = dataGridView.CurrentCell.ColumnIndex;
                        udtbec.KeyPress += new KeyPressEventHandler(RangeTextBoxEditingControl_KeyPress);
                        udtbec.KeyUp += new KeyEventHandler(RangeTextBoxEditingControl_KeyUp);
                        udtbec.ImeMode = ImeMode.Disable;
                    }
                }
                else
                {
                    udtbec.Tag = null;
                    udtbec.KeyPress -= RangeTextBoxEditingControl_KeyPress;
                    udtbec.KeyUp -= RangeTextBoxEditingControl_KeyUp;
                    udtbec.ImeMode = ImeMode.NoControl;
                }
            }
        }

        /// <summary>
        /// Filters typed keys so that a limit stays an integer with no leading zero or stray minus.
        /// Only number characters, Enter (13), Backspace (8) and '-' pass.
        /// </summary>
        void RangeTextBoxEditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Column 3 gets these handlers too, but only the limit columns 4 and 5 are filtered.
            if (dataGridView.CurrentCell.ColumnIndex == 4 || dataGridView.CurrentCell.ColumnIndex == 5)
            {
                if (!Char.IsNumber(e.KeyChar) && e.KeyChar != (char)13 && e.KeyChar != (char)8 && e.KeyChar != '-')
                {
                    e.Handled = true; //处理事件, 不再产生附加效果
                }
                else
                {
                    // A minus is refused unless the text is empty or the caret is at the start
                    // with no '0' right after the selection. For example, "12" with the caret at 0
                    // can become "-12", but "0" cannot become "-0".
                    if (e.KeyChar == '-')
                    {
                        DataGridViewTextBoxEditingControl udtbec = sender as DataGridViewTextBoxEditingControl;
                        if (udtbec != null)
                        {
                            string text = udtbec.Text;
                            if (text != null && text.Length > 0)
                            {
                                string before = text.Substring(0, udtbec.SelectionStart);
                                if (before != null && before.Length > 0)
                                {
                                    e.Handled = true; //处理事件, 不再产生附加效果
                                }
                                else
                                {
                                    string after = text.Substring(udtbec.SelectionStart + udtbec.SelectionLength);
                                    if (after.StartsWith("0"))
                                    {
                                        e.Handled = true; //处理事件, 不再产生附加效果
                                    }
                                }
                            }

                        }
                    }
                    else if (e.KeyChar == '0')
                    {
                        DataGridViewTextBoxEditingControl udtbec = sender as DataGridViewTextBoxEditingControl;
                        if (udtbec != null)
                        {
                            string text = udtbec.Text;
                            if (text != null && text.Length > 0)
                            {
                                // A '0' is refused after a lone "0" or "-", in front of existing
                                // text, or right after a leading "0" or "-". With "5" and the
                                // caret at 0, it would otherwise make "05".
                                if (text == "0")
                                {
                                    e.Handled = true; //处理事件, 不再产生附加效果
                                }
                                else if (text == "-")
                                {
                                    e.Handled = true; //处理事件, 不再产生附加效果
                                }
                                else
                                {
                                    string before = text.Substring(0, udtbec.SelectionStart);
                                    string after = text.Substring(udtbec.SelectionStart + udtbec.SelectionLength);
                                    if (before == null || before.Length < 1)
                                    {
                                        if (after != null && after.Length > 0)
                                        {
                                            e.Handled = true; //处理事件, 不再产生附加效果
                                        }
                                    }
                                    else
                                    {
                                        if (before == "0")
                                        {
                                            e.Handled = true; //处理事件, 不再产生附加效果
                                        }
                                        else if (before == "-")
                                        {
                                            e.Handled = true; //处理事件, 不再产生附加效果
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other allowed key on a lone "0" first empties the text, so typing 5
                        // gives "5" rather than "05"; Backspace and Enter also clear it.
                        DataGridViewTextBoxEditingControl udtbec = sender as DataGridViewTextBoxEditingControl;
                        if (udtbec != null)
                        {
                            string text = udtbec.Text;
                            if (text != null && text.Length > 0)
                            {
                                if (text == "0")
                                {
                                    udtbec.Text = null;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles Ctrl+V and Ctrl+C on a limit cell at key up. A paste is applied only when the
        /// clipboard holds one integer with no leading zero ("-12", "0" or "34", but not "007" or
        /// "1.5"). It replaces the selection and moves the caret to the end: "34" pasted into "12"
        /// with the caret after "1" gives "1342".
        /// </summary>
        void RangeTextBoxEditingControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (dataGridView.CurrentCell.ColumnIndex == 4 || dataGridView.CurrentCell.ColumnIndex == 5)
            {
                if (e.KeyData == (Keys.V | Keys.Control))
                {
                    string _clipText = Clipboard.GetText();
                    if (_clipText != null && _clipText.Length > 0)
                    {
                        if (Regex.IsMatch(_clipText, "(^-[1-9][0-9]*$)|(^0$)|(^[1-9][0-9]*$)"))
                        {
                            DataGridViewTextBoxEditingControl udtbec = sender as DataGridViewTextBoxEditingControl;
                            if (udtbec != null)
                            {
                                string text = udtbec.Text;
                                if (text != null && text.Length > 0)
                                {
                                    int selectionStart = udtbec.SelectionStart;
                                    int selectionLenght = udtbec.SelectionLength;
                                    // A negative number is put in only at the start, where it
                                    // replaces the selection and keeps what follows: "-7" on "12"
                                    // with the caret at 0 gives "-712". Elsewhere it is dropped.
                                    if (_clipText.StartsWith("-"))
                                    {
                                        if (selectionStart == 0)
                                        {
                                            string after = text.Substring(selectionStart + selectionLenght);

                                            string result = _clipText + after;
                                            udtbec.Text = result;
                                            udtbec.SelectionStart = result.Length;
                                        }
                                    }
                                    else
                                    {
                                        string before = text.Substring(0, selectionStart);
                                        string after = text.Substring(selectionStart + selectionLenght);

                                        string result = before + _clipText + after;
                                        udtbec.Text = result;
                                        udtbec.SelectionStart = result.Length;
                                    }
                                }
                                else
                                {
                                    udtbec.Text = _clipText;
                                    udtbec.SelectionStart = _clipText.Length;
                                }
                            }
                        }
                    }
                }
                else if (e.KeyData == (Keys.C | Keys.Control))
                {
                    DataGridViewTextBoxEditingControl udtbec = sender as DataGridViewTextBoxEditingControl;
                    if (udtbec != null)
                    {
                        string text = udtbec.SelectedText;
                        if (text != null && text.Length > 0)
                        {
                            // Ctrl+C copies only a non-empty selection; with nothing selected, the
                            // clipboard keeps what it held.
                            Clipboard.SetText(text);
                        }
                    }
                }
            }
        }
    }
}

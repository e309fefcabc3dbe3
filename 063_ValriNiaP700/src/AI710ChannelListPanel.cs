/*
 * Lists a module's channels in a four-column grid of name, channel type, wave filter and
 * description, and writes edits back into the channel tokens passed to RenderUI(JToken). RenderUI
 * reads Category and ModuleType from that parameter and asks the server client for channel-type
 * data for each row. Depending on ReadOnly, each row gets either a fixed text type cell or a combo
 * box of the available types. When a type or filter cell changes, dataGridView_CellValueChanged
 * updates the row's token, refreshes description and limits through another lookup, and notifies
 * the top GUIStack window if it is an ISytavikEditingForm. The key handlers keep the wave filter
 * column to a natural number without leading zeros, both when typing and when pasting with Ctrl+V.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using ValriNia.Common;
using System.Data;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "AI710ChannelListPanel" }, Types = new Type[] { typeof(AI710ChannelListPanel) })]
    public partial class AI710ChannelListPanel : UserControl, IChannelListEditingControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        bool ShieldEvent = false;

        /// <summary>
        /// 只读
        /// </summary>
        bool __ReadOnly = false;

        #region 本地

        // All channel-type lookups go through this client. Within this class, only CloseUI assigns
        // it, and it sets it to null.
        [AppResource]
        public IEventServerClient ServerClient = null;
        #endregion

        #region IChannelListEditingControl 成员

        // Only consulted when RenderUI builds rows and sets each cell's ReadOnly, so a new value
        // shows in the grid only after the next RenderUI call.
        public bool ReadOnly
        {
            get { return __ReadOnly; }
            set { __ReadOnly = value; }
        }

        // Fills nothing; the grid is populated only through the JToken overload.
        public void RenderUI()
        { 
        }

        public void RenderUI(JToken param)
        {
            // Kept so that dataGridView_CellValueChanged can later read Category and ModuleType
            // for its type lookup.
            this.Tag = param;

            // Shielded before Clear so that removing and adding rows raises no handled change
            // events; it is lowered again once every row is added.
            ShieldEvent = true;
            dataGridView.Rows.Clear();

            JToken jt = this.Tag as JToken;
            if (jt != null)
            {
                string category = jt.Value<string>("Category");
                string ioType = null;
                // AI and DI map to the input IO type and AO and DO to the output one; any other
                // category leaves ioType null, and null is sent as the IOType in the requests.
                if (category == "AI" || category == "DI")
                {
                    ioType = ChannelIOTypeEnum.InputTypeStr;
                }
                else if (category == "AO" || category == "DO")
                {
                    ioType = ChannelIOTypeEnum.OutputTypeStr;
                }
                else
                { 
                }
                string moduleType = jt.Value<string>("ModuleType");

                // A missing or empty ChannelList leaves the grid empty.
                JArray chnList = jt["ChannelList"] as JArray;
                if (chnList != null && chnList.Count > 0)
                {
                    foreach (JToken item in chnList)
                    {
                        var row = new DataGridViewRow();
                        // The row keeps the very token from the parameter's ChannelList, so
                        // assignments to it in the change handler alter the caller's JSON in
                        // place.
                        row.Tag = item;

                        var cellTmp = new DataGridViewTextBoxCell();
                        cellTmp.Value = item.Value<string>("Name");
                        // Cells are inserted at fixed positions 0 to 3; the change and key
                        // handlers rely on index 1 being the type and index 2 being the wave
                        // filter.
                        row.Cells.Insert(0, cellTmp);
                        cellTmp.ReadOnly = true;

                        string description = null;
                        
                        string channelType = item.Value<string>("ChannelType");

                        #region 通道类型
                        DataGridViewCell cellChannelType = null;

                        // In read-only mode only the current type's name is needed, so a single
                        // GetChannelType lookup fills a text cell; otherwise the whole list is
                        // fetched for a combo box.
                        if (ReadOnly)
                        {
                            cellChannelType = new DataGridViewTextBoxCell();

                            log.Debug($"调用配置模块获取通道类型");
                            JToken channelTypeJToken = null;

                            // channelTypeJToken is read right after Request() returns, so it is
                            // set only if the Success callback has already run by then; on an
                            // error it stays null.
                            ServerClient.CreateRequest("/ChannelType/GetChannelType",
                                JObject.FromObject(new Dictionary<string, string>() { 
                                    { "ModuleType", moduleType }, 
                                    { "IOType", ioType }, 
                                    { "ChannelType", channelType } }))
                                .Success(channelTypeObject =>
                                {
                                    log.Debug($"配置模块成功获取通道类型");

                                    channelTypeJToken = channelTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex,
                                        $"配置模块未能成功获取通道类型");
                                })
                                .Request();

                            // If the lookup gave nothing, the type cell stays empty and the
                            // description stays null.
                            if (channelTypeJToken != null)
                            {
                                description = channelTypeJToken.Value<string>("Description");
                                cellChannelType.Value = channelTypeJToken.Value<string>("Name");
                            }
                        }
                        else
                        {
                            var cellComboBox = new DataGridViewComboBoxCell();
                            cellComboBox.DisplayMember = "Name";
                            cellComboBox.ValueMember = "Value";

                            log.Debug($"调用配置模块获取通道类型列表");
                            JArray channelTypeJArray = null;

                            // The same synchronous pattern as above: channelTypeJArray is filled
                            // by the Success callback and is checked straight after Request().
                            ServerClient.CreateRequest("/ChannelType/GetChannelTypeList",
                                JObject.FromObject(new Dictionary<string, string>() { 
                                    { "ModuleType", moduleType }, 
                                    { "IOType", ioType }, 
                                    {"ChannelType", channelType } }))
                                .Success(channelTypeListObject =>
                                {
                                    log.Debug($"配置模块成功获取通道类型列表");

                                    channelTypeJArray = channelTypeListObject as JArray;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex,
                                        $"配置模块未能成功获取通道类型列表");
                                })
                                .Request();

                            // With no list returned, the combo box gets no DataSource but still
                            // has its value set below.
                            if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                            {
                                var dataTable = new DataTable();
                                dataTable.Columns.Add("Name");
                                dataTable.Columns.Add("Value");
                                dataTable.Columns.Add("Description");

                                foreach (JToken jChannelType in channelTypeJArray)
                                {
                                    var dr = dataTable.NewRow();
                                    dr["Name"] = jChannelType.Value<string>("Name");
                                    string value= jChannelType.Value<string>("Value");
                                    string descriptionTmp = jChannelType.Value<string>("Description");

                                    dr["Value"] =value;
                                    dr["Description"] =descriptionTmp;

                                    // The description shown is taken from the list entry whose
                                    // Value equals the channel's stored ChannelType; for example,
                                    // stored "X" picks the Description of the entry with Value
                                    // "X". With no match, the description stays null.
                                    if (value == channelType)
                                    {
                                        description = descriptionTmp;
                                    }
                                    dataTable.Rows.Add(dr);
                                }

                                
                                // Name is shown and Value is stored (see DisplayMember and
                                // ValueMember above): the cell holds the type code, under Mono
                                // its Name (ValueFor below, read back through ChosenValue).
                                cellComboBox.DataSource = dataTable;
                            }

                            cellComboBox.Value = cellComboBox.ValueFor(channelType);

                            cellChannelType = cellComboBox;
                        }

                        // Made read-only after insertion only in read-only mode; the combo box of
                        // the editable mode stays open for changes.
                        row.Cells.Insert(1, cellChannelType);
                        if (ReadOnly)
                        {
                            cellChannelType.ReadOnly = true;
                        }
                        #endregion

                        var cellWaveFilter = new DataGridViewTextBoxCell();
                        cellWaveFilter.Value = item.Value<string>("WaveFilter");
                        row.Cells.Insert(2, cellWaveFilter);
                        // The wave filter is the only text column the user can edit, and only when
                        // the panel is not read-only.
                        cellWaveFilter.ReadOnly = this.ReadOnly;

                        var cellDescription = new DataGridViewTextBoxCell();
                        cellDescription.Value = description;
                        row.Cells.Insert(3, cellDescription);
                        cellDescription.ReadOnly = true;

                        dataGridView.Rows.Add(row);
                    }
                }
            }

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            ServerClient = null;
        }
        #endregion

        #region 初始化

        // The flag is raised around InitializeComponent so that nothing the designer setup
        // triggers is handled as an edit.
        public AI710ChannelListPanel()
        {
            ShieldEvent = true;

            InitializeComponent();
            // The panel's own binding context, made before any edit: under Mono the first type cell
            // edited would otherwise make it on binding its list, and the grid, rebinding, would
            // commit the cell with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;

            ShieldEvent = false;
        }

        #endregion

        #region DataGridView事件回调

        // Only columns 1 (type) and 2 (wave filter) are handled. The flag is raised for the whole
        // handling, so writing the description cell here does not re-enter the handler.
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (e.ColumnIndex == 1)
                {
                    DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                    JToken item = row.Tag as JToken;

                    JToken jt = this.Tag as JToken;
                    string category = jt.Value<string>("Category");
                    string ioType = null;
                    // Same category-to-IO-type mapping as in RenderUI, so the lookup here matches
                    // the one used when the row was built.
                    if (category == "AI" || category == "DI")
                    {
                        ioType = ChannelIOTypeEnum.InputTypeStr;
                    }
                    else if (category == "AO" || category == "DO")
                    {
                        ioType = ChannelIOTypeEnum.OutputTypeStr;
                    }
                    else
                    {
                    }
                    string moduleType = jt.Value<string>("ModuleType");

                    DataGridViewComboBoxCell cellComboBox = row.Cells[1] as DataGridViewComboBoxCell;
                    string channelType = cellComboBox.ChosenValue() as string;
                    // The new type code is written into the row's token before the lookup, so the
                    // token holds the new type even if the lookup then fails.
                    item["ChannelType"] = channelType;

                    log.Debug($"调用配置模块获取通道类型");
                    JToken channelTypeJToken = null;

                    ServerClient.CreateRequest("/ChannelType/GetChannelType",
                        JObject.FromObject(new Dictionary<string, string>() { 
                            { "ModuleType", moduleType }, 
                            { "IOType", ioType }, 
                            { "ChannelType", channelType } }))
                        .Success(channelTypeObject =>
                        {
                            log.Debug($"配置模块成功获取通道类型");

                            channelTypeJToken = channelTypeObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex,
                                $"配置模块未能成功获取通道类型");
                        })
                        .Request();

                    // On a failed lookup, the description cell and the LowerLimit and UpperLimit
                    // entries keep their previous values.
                    if (channelTypeJToken != null)
                    {
                        var cellTextBox = row.Cells[3] as DataGridViewTextBoxCell;
                        cellTextBox.Value = channelTypeJToken.Value<string>("Description");
                        // The limits are copied into the channel token from the type's data; the
                        // grid has no column for them.
                        item["LowerLimit"] = channelTypeJToken.Value<string>("LowerLimit");
                        item["UpperLimit"] = channelTypeJToken.Value<string>("UpperLimit");
                    }

                    // Only the window on top of GUIStack is notified, and only when it is an
                    // ISytavikEditingForm. Otherwise the change is kept in the token but not
                    // reported.
                    var editingForm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as ISytavikEditingForm;
                    if (editingForm != null)
                    {
                        //通知主窗体有修改      
                        editingForm.OnChanged();
                    }
                }
                else if (e.ColumnIndex == 2)
                {
                    // A typed or pasted filter value is stored in the token as text under
                    // WaveFilter.
                    DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                    JToken item = row.Tag as JToken;
                    DataGridViewTextBoxCell cellTextBox = row.Cells[2] as DataGridViewTextBoxCell;
                    item["WaveFilter"] = cellTextBox.Value.ToString();

                    // Same notification rule as for the type column: only a top window that is an
                    // ISytavikEditingForm hears of the change.
                    var editingForm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as ISytavikEditingForm;
                    if (editingForm != null)
                    {
                        //通知主窗体有修改      
                        editingForm.OnChanged();
                    }
                }
                else
                { 
                }

                ShieldEvent = false;
            }
        }

        // The grid can reuse one text-box editing control for different cells. Its Tag marks that
        // the filter handlers are attached, so they are added once and removed when the box is
        // shown for any other text column.
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var tbx = e.Control as DataGridViewTextBoxEditingControl;

            if (tbx != null)
            {
                if (dataGridView.CurrentCell.ColumnIndex == 2)//滤波
                {
                    if (tbx.Tag == null)
                    {
                        // Any non-null value works as the marker; only its null check is used.
                        tbx.Tag = dataGridView.CurrentCell.ColumnIndex;

                        tbx.KeyPress += new KeyPressEventHandler(FilterTextBoxEditingControl_KeyPress);
                        tbx.KeyDown += new KeyEventHandler(FilterTextBoxEditingControl_KeyDown);
                        tbx.KeyUp += new KeyEventHandler(FilterTextBoxEditingControl_KeyUp);

                        // Disabling the IME keeps composed, non-keystroke input out of the digit
                        // filter below.
                        tbx.ImeMode = ImeMode.Disable;
                    }
                }
                else
                {
                    tbx.Tag = null;

                    // Removing a handler that is not attached does nothing, so this is harmless
                    // when the box was never used for column 2.
                    tbx.KeyPress -= new KeyPressEventHandler(FilterTextBoxEditingControl_KeyPress);
                    tbx.KeyDown -= new KeyEventHandler(FilterTextBoxEditingControl_KeyDown);
                    tbx.KeyUp -= new KeyEventHandler(FilterTextBoxEditingControl_KeyUp);

                    tbx.ImeMode = ImeMode.NoControl;
                }
            }
        }

        // Checks each keystroke against the text as it is before the key is applied, so that the
        // box can only hold "0" or a number with no leading zero.
        private void FilterTextBoxEditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dataGridView.CurrentCell.ColumnIndex == 2)
            {
                // Only digits, Enter and Backspace pass; any other character is swallowed.
                if (!(char.IsNumber(e.KeyChar) || e.KeyChar == '\r' || e.KeyChar == '\b'))
                {
                    e.Handled = true;
                }
                else
                {
                    if (e.KeyChar == '0')
                    {
                        var tbxCtl = sender as DataGridViewTextBoxEditingControl;
                        if (tbxCtl != null)
                        {
                            string text = tbxCtl.Text;

                            if (text != null && text.Length > 0)
                            {
                                // A second zero after a lone "0" is refused, so "00" cannot form.
                                if ("0" == text)
                                {
                                    e.Handled = true;
                                }
                                else
                                {
                                    // left and right are the text before and after the selection,
                                    // which a typed character replaces.
                                    string left = text.Substring(0, tbxCtl.SelectionStart);
                                    string right = text.Substring(tbxCtl.SelectionStart + tbxCtl.SelectionLength);

                                    // A zero at the very start is refused when digits follow it:
                                    // with "12" and the caret at 0, '0' would give "012". With
                                    // nothing after the caret, the zero is kept.
                                    if (left == null || left.Length < 1)
                                    {
                                        if (right != null && right.Length > 0)
                                            e.Handled = true;
                                    }
                                    else
                                    {
                                        // Refuses a zero directly after a leading "0" (for
                                        // example, "0" selected partway), which would give "00…".
                                        if ("0" == left)
                                        {
                                            e.Handled = true;
                                        }
                                        else
                                        { 
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var tbxCtl = sender as DataGridViewTextBoxEditingControl;
                        if (tbxCtl != null)
                        {
                            string text = tbxCtl.Text;

                            if (text != null && text.Length > 0)
                            {
                                // Typing another digit or Backspace over a lone "0" first clears
                                // it, so "0" followed by '5' becomes "5" instead of "05".
                                if ("0" == text)
                                {
                                    tbxCtl.Text = null;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void FilterTextBoxEditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V is pasted, checked, by the KeyUp handler alone. On Windows the KeyPress filter
            // already stops the box's own paste; under Mono the box pastes before KeyPress.
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                e.SuppressKeyPress = true;
            }
        }

        // Does the paste that the KeyDown handler suppresses, accepting only clipboard text that
        // is itself "0" or a number without leading zeros, such as "42" but not "007" or "4a".
        private void FilterTextBoxEditingControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (dataGridView.CurrentCell.ColumnIndex == 2)
            {
                if (e.KeyData == (Keys.V | Keys.Control))
                {
                    string text = Clipboard.GetText();
                    if (text != null && text.Length > 0)
                    {
                        // The regex matches exactly "0" or a nonzero digit followed by any digits.
                        if (Regex.IsMatch(text, @"(^0$)|(^[1-9][0-9]*$)"))
                        {
                            var tbxCtl = sender as DataGridViewTextBoxEditingControl;
                            if (tbxCtl != null)
                            {
                                string dgvText = tbxCtl.Text;
                                if (dgvText != null && dgvText.Length > 0)
                                {
                                    int selectionStart = tbxCtl.SelectionStart;
                                    int selectionLength = tbxCtl.SelectionLength;

                                    // The selection is replaced by the clipboard text: for
                                    // example, "123" with the selection at 1 of length 1 and "45"
                                    // pasted gives "1" + "45" + "3" = "1453", with the caret moved
                                    // to 4.
                                    string left = dgvText.Substring(0, selectionStart);
                                    string right = dgvText.Substring(selectionStart + selectionLength);

                                    string newDgvText = left + text + right;
                                    tbxCtl.Text = newDgvText;
                                    tbxCtl.SelectionStart = newDgvText.Length;
                                }
                                else
                                {
                                    // An empty box simply takes the clipboard text, with the caret
                                    // placed at its end.
                                    tbxCtl.Text = text;
                                    tbxCtl.SelectionStart = text.Length;
                                }
                            }
                        }
                    }
                }
                else if (e.KeyData == (Keys.C | Keys.Control))
                {
                    // Ctrl+C copies only a non-empty selection; with nothing selected, the
                    // clipboard is left as it was.
                    var tbxCtl = sender as DataGridViewTextBoxEditingControl;
                    if (tbxCtl != null)
                    {
                        string text = tbxCtl.SelectedText;
                        if (text != null && text.Length > 0)
                        {
                            Clipboard.SetText(text);
                        }
                    }
                }
                else
                { 
                }
            }
        }

        // Handles Ctrl+V on the grid itself, outside the editing text box, writing straight into
        // the current wave-filter cell.
        private void dataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            var tCell = dataGridView.CurrentCell as DataGridViewTextBoxCell;
            if (tCell != null)
            {
                if (tCell.ColumnIndex == 2)
                {
                    // The cell's ReadOnly was set from the panel's ReadOnly in RenderUI, so a
                    // read-only panel refuses the paste here as well.
                    if (e.KeyData == (Keys.V | Keys.Control) && !tCell.ReadOnly)
                    {
                        string text = Clipboard.GetText();
                        if (text != null && text.Length > 0)
                        {
                            //+(2)自然数
                            if (Regex.IsMatch(text, @"(^0$)|(^[1-9][0-9]*$)"))
                            {
                                // Setting the value raises CellValueChanged, whose column-2 branch
                                // then copies the text into the row's WaveFilter token and
                                // notifies the editing form.
                                tCell.Value = text;
                            }
                        }
                    }
                }
                else
                { 
                }
            }
        }
        #endregion
    }
}

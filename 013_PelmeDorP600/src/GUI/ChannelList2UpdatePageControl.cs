/*
 * Shows the channels of one channel hub in a grid and lets the user change each channel's type and
 * OPC flag before they are saved. RenderUI reads the hub record from Tag and fetches its channels.
 * For each channel it fetches the allowed types to fill a combo box cell, and it keeps the
 * channel's JSON in row.Tag. A change in the type column looks up that type's description for the
 * description column, and OnGroupNameChanged rewrites the shown names after a group rename.
 * UpdateChannelList collects the Id, type and OPC of every row through CheckChannelList and sends
 * them in one request. While the grid is being filled, or while the change handler writes a cell,
 * the ShieldEvent flag keeps CellValueChanged from reacting.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PelmeDor.P600.Entity;
using TorvoLin;

namespace PelmeDor.P600.GUI {

    [ToolboxItem(false)]
    [AppUI(Name = "ChannelList2UpdatePageControl", Type = typeof(ChannelList2UpdatePageControl))]
    public partial class ChannelList2UpdatePageControl : UserControl, IAppUI {

        /// <summary>
        /// 服务器端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 日志管理器
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 防止事件重复触发
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 构造ChannelList2UpdatePageControl
        /// </summary>
        public ChannelList2UpdatePageControl() {
            // InitializeComponent creates dataGridView and its five columns, so it has to run
            // before anything below touches the grid.
            InitializeComponent();
            // The control's own binding context, made before any edit: under Mono the first type cell edited would
            // otherwise make it on binding its list, and the grid, rebinding, would commit the cell with its list
            // item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;
        }

        /// <summary>
        /// 渲染UI界面
        /// </summary>
        public void RenderUI() {
            // Raised for the whole fill so that any CellValueChanged raised meanwhile returns at
            // once. Each early return below lowers it again, because while it stays true the
            // type-change handler ignores every edit.
            ShieldEvent = true;

            //读取GUI绑定的数据
            JToken param = Tag as JToken;
            if (param == null) {
                ShieldEvent = false;
                return;
            }

            //获取通道列表
            string channelHubId = param.Value<string>("Id");
            // ModuleType comes from the hub record and is reused in every type-list query below,
            // while Id selects which channels are fetched.
            string moduleType = param.Value<string>("ModuleType");
            log.Debug("调用数据库模块获取通道列表");
            JArray channelJArray = null;
            // The result is read right after Request() returns. channelJArray is non-null only if
            // the Success callback has set it to a JArray by then; an error or a non-array result
            // leaves it null and the method stops.
            ServerClient.CreateRequest("/View/Channel/GetChannelList", channelHubId)
                .Success(channelListObject => {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                }).Request();
            if (channelJArray == null) {
                ShieldEvent = false;
                return;
            }
            // An empty channel list leaves the grid untouched.
            if (channelJArray.Count < 1) {
                ShieldEvent = false;
                return;
            }

            //渲染列表
            foreach (JToken channelJToken in channelJArray) {

                //获取通道属性
                string ioType = channelJToken.Value<string>("IOType");
                string channelType = channelJToken.Value<string>("ChannelType");

                //创建行
                DataGridViewRow row = new DataGridViewRow();
                // row.Tag keeps the whole channel record. CheckRow takes the channel Id from it,
                // the type-change handler reads ModuleType and IOType from it, and
                // OnGroupNameChanged reads the loaded Name from it.
                row.Tag = channelJToken;

                //添加通道名字
                string channelName = channelJToken.Value<string>("Name");
                DataGridViewTextBoxCell channelNameCell = new DataGridViewTextBoxCell();
                channelNameCell.Value = channelName;
                // Cells are inserted at 0 to 4 in the designer's column order: name, data type,
                // type, OPC, description. CheckRow and the change handler look cells up by these
                // indices, so reordering either side breaks them.
                row.Cells.Insert(0, channelNameCell);

                //添加通道数据类型
                string dataType = channelJToken.Value<string>("DataType");
                DataGridViewTextBoxCell channelDataTypeCell = new DataGridViewTextBoxCell();
                channelDataTypeCell.Value = dataType;
                row.Cells.Insert(1, channelDataTypeCell);

                //获取对应的通道类型列表
                JToken selectedTypeJToken = null;
                DataGridViewComboBoxCell channelTypeCell = new DataGridViewComboBoxCell();
                // The combo's items are DataRows: the Value column is what the cell stores and the
                // Name column is what the list shows.
                channelTypeCell.ValueMember = "Value";
                channelTypeCell.DisplayMember = "Name";
                {
                    log.Debug("调用配置模块获取通道类型列表");
                    JArray channelTypeJArray = null;
                    // One type-list request is made per channel, keyed by the hub's module type
                    // plus the channel's IO type and current type.
                    JToken queryJToken = new JObject();
                    queryJToken["ModuleType"] = moduleType;
                    queryJToken["IOType"] = ioType;
                    queryJToken["ChannelType"] = channelType;
                    ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", queryJToken)
                        .Success(channelTypeListObject => {
                            log.Debug("配置模块成功获取通道类型列表");
                            channelTypeJArray = channelTypeListObject as JArray;
                        }).Error(ex => {
                            log.Error(ex, "配置模块未能成功获取通道类型列表");
                        }).Request();
                    // When no types come back, the cell gets no data source and no value, and the
                    // row's description stays null.
                    if (channelTypeJArray != null && channelTypeJArray.Count > 0) {

                        //将通道类型加载到列表中
                        DataTable importTable = new DataTable();
                        importTable.Columns.Add("OrderNumber");
                        importTable.Columns.Add("Name");
                        importTable.Columns.Add("Value");
                        importTable.Columns.Add("Description");
                        foreach (JToken channelTypeJToken in channelTypeJArray) {
                            DataRow item = importTable.NewRow();
                            string name = channelTypeJToken.Value<string>("Name");
                            string value = channelTypeJToken.Value<string>("Value");
                            item["OrderNumber"] = channelTypeJToken.Value<int>("OrderNumber");
                            item["Name"] = name;
                            item["Value"] = value;
                            item["Description"] = channelTypeJToken.Value<string>("Description");
                            importTable.Rows.Add(item);
                            // Marks the list entry that matches the channel's stored type. If
                            // several entries share that value, the last one wins; if none
                            // matches, the description stays null. Example: stored type "X" with
                            // entries valued "X" and "Y" selects the "X" entry.
                            if (value == channelType) {
                                selectedTypeJToken = channelTypeJToken;
                            }
                        }

                        //绑定列表数据
                        channelTypeCell.DataSource = importTable;

                        //默认选中当前类型: the type's value (under Mono, which shows a cell's value as it is, its name;
                        // read back through ChosenValue).
                        channelTypeCell.Value = channelTypeCell.ValueFor(channelType);
                    }
                }
                row.Cells.Insert(2, channelTypeCell);

                //添加OPC单元格
                bool channelOPC = channelJToken.Value<bool>("OPC");
                DataGridViewCheckBoxCell channelOPCCell = new DataGridViewCheckBoxCell();
                channelOPCCell.Value = channelOPC;
                row.Cells.Insert(3, channelOPCCell);

                //添加描述单元格
                string description = null;
                // The initial description comes from the matching list entry, so no extra request
                // is made per row here.
                if (selectedTypeJToken != null) {
                    description = selectedTypeJToken.Value<string>("Description");
                }
                DataGridViewTextBoxCell channelDescription = new DataGridViewTextBoxCell();
                channelDescription.Value = description;
                row.Cells.Insert(4, channelDescription);

                //添加到列表中
                dataGridView.Rows.Add(row);
            }
            // Lowered only after every row is in the grid.
            ShieldEvent = false;
        }

        /// <summary>
        /// 关闭UI，清除资源引用
        /// </summary>
        public void CloseUI() {
            // After this, RenderUI and a type change must not run, since both call ServerClient,
            // and UpdateChannelList also needs GUIStack.
            ServerClient = null;
            GUIStack = null;
        }

        /// <summary>
        /// 更新通道列表（检查数据、存储数据）
        /// </summary>
        public void UpdateChannelList() {
            // The Tag check only confirms that a record is bound; the saved data comes entirely
            // from the grid rows.
            JToken param = Tag as JToken;
            if (param == null) {
                return;
            }
            JArray updateChannelListParam = null;
            // CheckChannelList reads grid cells, so it runs through RootGUI.Invoke, and its result
            // is picked up once Invoke returns.
            GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                updateChannelListParam = CheckChannelList();
            }));
            // Null means the grid was empty or some row failed its check, and in that case nothing
            // is sent.
            if (updateChannelListParam == null) return;
            log.Debug("调用业务模块修改通道列表");
            // The request carries an array of {ChannelId, ChannelType, OPC} objects, one per row;
            // the reply is only logged.
            ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", updateChannelListParam)
                .Success(_ => {
                    log.Debug("业务模块成功修改通道列表");
                }).Error(ex => {
                    log.Error(ex, "业务模块未能成功修改通道列表");
                }).Request();
        }

        /// <summary>
        /// 处理通道分组名字修改的事件
        /// </summary>
        /// <param name="param">参数</param>
        public void OnGroupNameChanged(string param) {
            JToken selectedToken = Tag as JToken;
            if (selectedToken == null) {
                return;
            }
            if (dataGridView.Rows == null) {
                return;
            }
            int rowCount = dataGridView.Rows.Count;
            if (rowCount < 1) {
                return;
            }
            string moduleTypeName = selectedToken.Value<string>("ModuleTypeName");
            string positionName = selectedToken.Value<string>("PositionName");
            // PadLeft makes the position at least two characters long: "3" becomes "03" and "12"
            // stays "12". With ModuleTypeName "AI" the key becomes "AI_03".
            string positionNameAlignment16 = positionName.PadLeft(2, '0');
            StringBuilder headSb = new StringBuilder(moduleTypeName);
            headSb.Append("_");
            headSb.Append(positionNameAlignment16);
            string primaryKey = headSb.ToString();
            // Layout is suspended while the name cells change and is resumed with a forced layout
            // once all rows are done.
            dataGridView.SuspendLayout();
            foreach (DataGridViewRow row in dataGridView.Rows) {
                JToken valueJToken = row.Tag as JToken;
                if (valueJToken == null) {
                    continue;
                }
                string oldName = valueJToken.Value<string>("Name");
                // Matching uses the Name kept in row.Tag, which is never changed here, so each
                // rename starts from the loaded name, and Replace swaps every occurrence. Example:
                // key "AI_03" and param "Pump" turn "AI_03_CH1" into "Pump_CH1". Only the grid
                // cell changes, and CheckRow does not send names.
                if (oldName.Contains(primaryKey)) {
                    string newName = oldName.Replace(primaryKey, param);
                    DataGridViewTextBoxCell nameCell = row.Cells[0] as DataGridViewTextBoxCell;
                    if (nameCell == null) continue;
                    nameCell.Value = newName;
                }
            }
            dataGridView.ResumeLayout(true);
        }

        /// <summary>
        /// 检查一行数据
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns>检查成功返回Json对象</returns>
        private JToken CheckRow(DataGridViewRow row) {
            // Every failed check returns null, which makes CheckChannelList discard the whole
            // list.
            JToken param = null;
            if (row == null) {
                return param;
            }
            // AllowUserToAddRows is off in the designer, so the grid has no placeholder row for
            // this check to catch.
            if (row.IsNewRow) return param;

            //获取键
            JToken valueJToken = row.Tag as JToken;
            if (valueJToken == null) return param;
            string channelId = valueJToken.Value<string>("Id");
            string channelType = null;
            bool channelOPC = false;

            //检查通道类型
            DataGridViewComboBoxCell channelTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
            if (channelTypeCell == null) {
                log.Error("无法获取通道类型单元格");
                return param;
            } else {
                // A result that is not a string becomes null here and is still written into the
                // returned object.
                channelType = channelTypeCell.ChosenValue() as string;
            }

            //检查OPC
            DataGridViewCheckBoxCell channelOPCCell = row.Cells[3] as DataGridViewCheckBoxCell;
            if (channelOPCCell == null) {
                log.Error("无法获取OPC单元格");
                return param;
            } else {
                // The cast expects a bool; RenderUI stores a bool in every OPC cell it creates.
                channelOPC = (bool)channelOPCCell.Value;
            }

            //创建存储参数
            param = new JObject();
            param["ChannelId"] = channelId;
            param["ChannelType"] = channelType;
            param["OPC"] = channelOPC;

            //返回检查结果
            return param;
        }

        /// <summary>
        /// 检查数据表
        /// </summary>
        /// <returns>检查成功返回Json数组对象</returns>
        private JArray CheckChannelList() {
            // All or nothing: one failed row clears what was collected and the method returns
            // null, so a partial list is never sent. Example: three rows where the second has no
            // combo cell give null, not a one-item array.
            JArray param = new JArray();
            bool result = true;
            int rowCount = dataGridView.Rows.Count;
            if (rowCount < 1) {
                result = false;
            } else {
                foreach (DataGridViewRow row in dataGridView.Rows) {
                    // Placeholder rows are skipped here, although CheckRow would treat them as
                    // failures.
                    if (row.IsNewRow) continue;
                    JToken rowToken = CheckRow(row);
                    if (rowToken == null) {
                        result = false;
                        param.Clear();
                        break;
                    } else {
                        param.Add(rowToken);
                    }
                }
            }
            if (result) {
                // An empty result also becomes null, so the caller only ever sees null or a
                // non-empty array.
                if (param.Count > 0) {
                    return param;
                } else {
                    return null;
                }
            } else {
                return null;
            }
        }

        /// <summary>
        /// 绘制行后调用（用来标注通道编号）
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">参数</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
            DataGridView grid = sender as DataGridView;
            // RowIndex is zero-based, so the first row is labelled 1.
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.LineAlignment = StringAlignment.Center;
            // The number is centred in the header area, which takes the row's left edge, top and
            // height together with the grid's header width.
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// 单元格值改变时触发
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Returns during RenderUI and while this handler itself writes the description cell,
            // so that write does not re-enter here.
            if (ShieldEvent) {
                return;
            }
            ShieldEvent = true;

            JToken selectedToken = Tag as JToken;
            if (selectedToken != null) {

                //首先获取行索引
                int rowIndex = e.RowIndex;

                //检查列索引
                int columnIndex = e.ColumnIndex;
                // Only the type column at index 2 reacts; edits to other columns and events with a
                // header row index of -1 are ignored.
                if (rowIndex >= 0 && columnIndex == 2) {
                    //当前改变的是类型列，需要根据其它单元格的数据来更新备注
                    DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                    if (row != null && !row.IsNewRow) {
                        JToken rowToken = row.Tag as JToken;
                        if (rowToken != null) {
                            // Unlike RenderUI, which takes ModuleType from the hub record, this
                            // reads it from the channel record kept in row.Tag.
                            string moduleType = rowToken.Value<string>("ModuleType");
                            string ioType = rowToken.Value<string>("IOType");
                            DataGridViewComboBoxCell channelTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                            if (channelTypeCell != null) {
                                string channelType = channelTypeCell.ChosenValue() as string;

                                //从Config模块获取类型描述
                                log.Debug("调用配置模块获取通道类型");
                                JToken channelTypeJToken = null;
                                JToken queryJToken = new JObject();
                                queryJToken["ModuleType"] = moduleType;
                                queryJToken["IOType"] = ioType;
                                queryJToken["ChannelType"] = channelType;
                                // A single-type lookup. Its Description replaces column 4 only
                                // when the Success callback has produced a JToken; otherwise the
                                // old description stays.
                                ServerClient.CreateRequest("/Config/Channel/GetChannelType", queryJToken)
                                    .Success(channelTypeObject => {
                                        log.Debug("配置模块成功获取通道类型");
                                        channelTypeJToken = channelTypeObject as JToken;
                                    }).Error(ex => {
                                        log.Error(ex, "配置模块未能成功获取通道类型");
                                    }).Request();
                                if (channelTypeJToken != null) {

                                    //更新描述列
                                    DataGridViewTextBoxCell channelDescriptionCell = row.Cells[4] as DataGridViewTextBoxCell;
                                    if (channelDescriptionCell != null) {
                                        string description = channelTypeJToken.Value<string>("Description");
                                        channelDescriptionCell.Value = description;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Lowered on every path, because the whole body sits inside one nested if.
            ShieldEvent = false;
        }

    }

}

/*
 * Shows an application instance's channels in a grid and sends the user's channel-type and OPC
 * choices back through the event server. RenderUI reads the application token from Tag and
 * requests its channel list. For each channel it also requests the allowed channel types, which
 * fill a combo cell and the description. When the user changes a channel type, the cell-change
 * handler looks up that one type and rewrites the row's description. UpdateChannelList turns all
 * rows into one JSON array and posts it, and a single unreadable row cancels the whole update. The
 * row builder and the readers share cell positions 0 to 5, and the ShieldEvent flag keeps
 * code-driven cell changes from starting lookups.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;
using NLog;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "DXChannelList2UpdatePageControl", Type = typeof(DXChannelList2UpdatePageControl))]
    public partial class DXChannelList2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Every request this control makes goes through this client: the channel list, channel
        /// type lookups and the final update.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Used only to turn the read-only and write-only resource keys into the text shown in the
        /// IO type column.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// UpdateChannelList reads the grid inside a delegate passed to RootGUI.Invoke.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// While true, dataGridView_CellValueChanged returns at once. It is raised during RenderUI
        /// and during each description update, so writing cells from code does not set off another
        /// lookup.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 初始化 通道表格 UI
        /// </summary>
        public void RenderUI()
        {
            // The flag stays raised for the whole fill, whether or not Tag holds a token, and is
            // lowered at the end.
            ShieldEvent = true;
            var applicationJToken = this.Tag as JToken;
            if (applicationJToken != null)
            {
                // Tag is expected to hold the application token. Its Id picks the channel list,
                // and its ModuleType is sent with every channel type lookup.
                var applicationInstanceId = applicationJToken.Value<string>("Id");
                var moduleInstanceType = applicationJToken.Value<string>("ModuleType");

                log.Debug("调用数据库模块获取通道列表");

                // channelJArray is read right after Request() returns, so rows are added only if
                // the Success callback has already stored a non-empty array by then. After an
                // error or a non-array result the grid stays empty.
                JArray channelJArray = null;
                //调用数据库获取通道列表
                ServerClient.CreateRequest("/Channel/GetChannelList", applicationInstanceId)
                    .Success((object channelListObject) =>
                    {
                        log.Debug("数据库模块成功获取通道列表");

                        channelJArray = (channelListObject as JArray);
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道列表");
                    }).Request();

                //添加通道列表到表格
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    // Both labels are translated once, outside the loop, and reused for every row.
                    var readOnlyIOType = LanguageHelper.Translate("${P600.Channel.GUI.ReadOnly}");
                    var writeOnlyIOType = LanguageHelper.Translate("${P600.Channel.GUI.WriteOnly}");
                    foreach (var channelJToken in channelJArray)
                    {
                        var iOTypeValue = channelJToken.Value<string>("IOType");
                        var channelTypeValue = channelJToken.Value<string>("ChannelType");

                        var dataGridViewRow = new DataGridViewRow();
                        // The raw channel token stays on the row. CheckRow later reads its Id, and
                        // UpdateChannelTypeDescription reads its original IOType.
                        dataGridViewRow.Tag = channelJToken;

                        var name = channelJToken.Value<string>("Name");
                        var nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        // Cells are inserted at fixed positions that match the designer's column
                        // order: 0 name, 1 data type, 2 IO type, 3 channel type, 4 OPC, 5
                        // description. Other methods read cells 3, 4 and 5 by index, so this order
                        // must stay the same.
                        dataGridViewRow.Cells.Insert(0, nameCell);

                        var dataType = channelJToken.Value<string>("DataType");
                        var dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = dataType;
                        dataGridViewRow.Cells.Insert(1, dataTypeCell);


                        var iOType = iOTypeValue;
                        // Only the exact input string is shown as read-only. Any other value,
                        // including null, is shown as write-only. The raw iOTypeValue, not this
                        // label, is what gets sent to the server.
                        if (iOTypeValue == ChannelIOTypeEnum.InputTypeStr)
                            iOType = readOnlyIOType;
                        else
                            iOType = writeOnlyIOType;

                        var iOTypeCell = new DataGridViewTextBoxCell();
                        iOTypeCell.Value = iOType;
                        dataGridViewRow.Cells.Insert(2, iOTypeCell);

                        // Holds the entry from the type list whose Value equals the channel's
                        // current type. Its Description fills cell 5.
                        JToken channelTypeJToken = null;

                        var channelTypeCell = new DataGridViewComboBoxCell();
                        // The combo stores each entry's Value and shows its Name. Because of this,
                        // the cell's Value must be one of the Value strings in the table.
                        channelTypeCell.ValueMember = "Value";
                        channelTypeCell.DisplayMember = "Name";
                        {
                            log.Debug("调用配置模块获取通道类型列表");

                            JArray channelTypeJArray = null;
                            //调用配置模块获取通道类型
                            var paramJToken = new JObject();
                            // The server is given module type, IO type and current channel type,
                            // so the list it returns can differ from channel to channel. This
                            // means one request is made per row.
                            paramJToken["ModuleType"] = moduleInstanceType;
                            paramJToken["IOType"] = iOTypeValue;
                            paramJToken["ChannelType"] = channelTypeValue;
                            ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", paramJToken)
                                .Success((object channelTypeListObject) =>
                                {
                                    log.Debug("配置模块成功获取通道类型列表");

                                    channelTypeJArray = (channelTypeListObject as JArray);
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取通道类型列表");
                                })
                                .Request();

                            // If no list comes back, the combo cell is left with no data source
                            // and no value, and the description stays null.
                            if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                            {
                                var dataTable = new DataTable();
                                dataTable.Columns.Add("OrderNumber");
                                dataTable.Columns.Add("Name");
                                dataTable.Columns.Add("Value");
                                dataTable.Columns.Add("Description");
                                foreach (var channelTypeToken in channelTypeJArray)
                                {
                                    var dataRow = dataTable.NewRow();

                                    var name1 = channelTypeToken.Value<string>("Name");
                                    var value1 = channelTypeToken.Value<string>("Value");

                                    dataRow["OrderNumber"] = channelTypeToken.Value<int>("OrderNumber");
                                    dataRow["Name"] = name1;
                                    dataRow["Value"] = value1;
                                    dataRow["Description"] = channelTypeToken.Value<string>("Description");

                                    dataTable.Rows.Add(dataRow);

                                    // If several entries share the current value, the last one
                                    // wins. If none match, the description cell stays empty, but
                                    // the cell value is still set to the channel's type.
                                    if (value1 == channelTypeValue)
                                        channelTypeJToken = channelTypeToken;
                                }
                                channelTypeCell.DataSource = dataTable;
                                channelTypeCell.Value = channelTypeValue;
                            }
                        }
                        dataGridViewRow.Cells.Insert(3, channelTypeCell);

                        // The stored OPC flag is copied into the check box. CheckRow later casts
                        // the check box value straight back to bool.
                        var opcValue = channelJToken.Value<bool>("OPC");
                        var opcCell = new DataGridViewCheckBoxCell();
                        opcCell.Value = opcValue;
                        dataGridViewRow.Cells.Insert(4, opcCell);

                        string description = null;
                        if (channelTypeJToken != null)
                        {
                            description = channelTypeJToken.Value<string>("Description");
                        }
                        var descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = description;
                        dataGridViewRow.Cells.Insert(5, descriptionCell);


                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
            ShieldEvent = false;
        }

        public void CloseUI()
        {

            // All three injected references are cleared here. RenderUI, UpdateChannelList and the
            // cell-change handler all call through them.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        public DXChannelList2UpdatePageControl()
        {
            InitializeComponent();
        }

        public void UpdateChannelList()
        {
            JArray updateChannelListParam = null;
            // Nothing is sent unless Tag holds a token, but the token itself is not used when
            // building the update.
            if (!(this.Tag is JToken)) return;

            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                // The grid is read inside the Invoke delegate. The result is captured into the
                // local variable and checked after Invoke returns.
                updateChannelListParam = CheckChannelList();
            }));

            // A null result means an empty grid or at least one row that could not be read. In
            // both cases no request is sent.
            if (updateChannelListParam == null) return;

            log.Debug("调用业务模块修改通道列表");

            ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", updateChannelListParam)
                .Success((object _) =>
            {
                log.Debug("业务模块成功修改通道列表");
            }).Error((Exception ex) =>
            {
                log.Error(ex, "业务模块未能成功修改通道列表");
            }).Request();
        }


        /// <summary>
        /// 检查DataGridViewRow行，并生成通道数据：
        /// {"ChannelId":"...","ChannelType":"OPC","OPC":true}
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private JToken CheckRow(DataGridViewRow row)
        {
            // Returns null whenever the row cannot be turned into an update entry.
            // CheckChannelList treats that as a reason to drop the whole list.
            if (row == null) return null;
            if (row.IsNewRow) return null;

            var channelJToken = row.Tag as JToken;

            if (channelJToken == null) return null;

            var channelId = channelJToken.Value<string>("Id");

            string channelTypeValue = null;
            {
                // Index 3 is the channel type combo inserted by RenderUI. Its Value holds the
                // selected entry's Value string, not its display name.
                var channelTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                if (channelTypeCell == null)
                {
                    log.Error("无法获取通道类型单元格");
                    return null;
                }

                // If the combo never got a value, the entry is still built, and its ChannelType is
                // null.
                channelTypeValue = channelTypeCell.Value as string;
            }



            bool opcValue;
            {
                // Index 4 is the OPC check box inserted by RenderUI.
                var opcCell = row.Cells[4] as DataGridViewCheckBoxCell;
                if (opcCell == null)
                {
                    log.Error("无法获取OPC单元格");
                    return null;
                }
                opcValue = (bool)opcCell.Value;
            }

            // Only the id, the chosen type and the OPC flag are sent. Name, data type and
            // description are for display only.
            var channelValueJToken = new JObject();
            channelValueJToken["ChannelId"] = channelId;
            channelValueJToken["ChannelType"] = channelTypeValue;
            channelValueJToken["OPC"] = opcValue;

            return channelValueJToken;
        }

        /// <summary>
        /// 检查当前DataGridView表格，并生成通道列表：
        /// [{"ChannelId":"...","ChannelType":"Demo","OPC":false},
        ///  {"ChannelId":"...","ChannelType":"OPC","OPC":true}]
        /// </summary>
        /// <returns></returns>
        private JArray CheckChannelList()
        {
            // All or nothing: for example, with three rows where the second has no Tag, the loop
            // stops at row two, clears the array, and the method returns null.
            var channelListJArray = new JArray();
            bool ok = true;
            {
                var rowCount = dataGridView.Rows.Count;
                if (rowCount < 1)
                {
                    return null;
                }

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    // Adding rows is turned off in the designer, so this skip matters only if that
                    // setting changes.
                    if (row.IsNewRow) continue;

                    var channelJToken = CheckRow(row);
                    if (channelJToken == null)
                    {
                        ok = false;
                        channelListJArray.Clear();
                        break;
                    }

                    channelListJArray.Add(channelJToken);
                }
            }

            if (ok)
            {
                // Even when every row passes, an array with no entries comes back as null, so
                // callers only need to check for null.
                if (channelListJArray.Count > 0) return channelListJArray;
            }

            return null;
        }

        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            //添加行号
            DataGridView grid = sender as DataGridView;//获取事件发送方DataGridView实例
                                                       //行头的 单元格 绘制行号
            string rowNumber = (e.RowIndex + 1).ToString();
            //行头 居中格式
            StringFormat sf = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            //绘制的矩形
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            //重绘行
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, rectangle, sf);
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent) return;

            // Raised before the update because UpdateChannelTypeDescription writes the description
            // cell, which raises CellValueChanged again. That nested call then returns at once.
            ShieldEvent = true;

            //更新通道类型描述
            var applicationJToken = this.Tag as JToken;
            if (applicationJToken != null)
                UpdateChannelTypeDescription(applicationJToken, e.RowIndex, e.ColumnIndex);

            ShieldEvent = false;
        }

        /// <summary>
        /// Refreshes the description cell after the user picks a new channel type. Changes in any
        /// other column, and header events with a negative row index, are ignored.
        /// </summary>
        private void UpdateChannelTypeDescription(JToken applicationJToken, int rowIndex, int colIndex)
        {
            var moduleInstanceType = applicationJToken.Value<string>("ModuleType");

            if (rowIndex < 0) return;

            if (colIndex != 3) return;//ChannelType

            var row = dataGridView.Rows[rowIndex];
            if (row == null) return;
            if (row.IsNewRow) return;

            var rawJToken = row.Tag as JToken;
            if (rawJToken == null) return;

            // The IO type comes from the row's original channel token, not from cell 2, which
            // holds translated text.
            var ioTypeValue = rawJToken.Value<string>("IOType");

            var channelTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
            if (channelTypeCell == null) return;

            var channelTypeValue = channelTypeCell.Value as string;
            JToken channelTypeJToken = null;

            {
                log.Debug("调用配置模块获取通道类型");

                //调用配置模块获取通道类型
                var paramJToken = new JObject();
                paramJToken["ModuleType"] = moduleInstanceType;
                paramJToken["IOType"] = ioTypeValue;
                paramJToken["ChannelType"] = channelTypeValue;

                // Unlike RenderUI, this asks for one channel type rather than a list. The answer
                // is read after Request() returns.
                ServerClient.CreateRequest("/Config/Channel/GetChannelType", paramJToken)
                    .Success((object channelTypeObject) =>
                {
                    log.Debug("配置模块成功获取通道类型");

                    channelTypeJToken = (channelTypeObject as JToken);
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取通道类型");
                })
                .Request();
            }

            // If the lookup fails or returns nothing, the old description is left in place, even
            // though the type has changed.
            if (channelTypeJToken == null) return;

            var descriptionCell = row.Cells[5] as DataGridViewTextBoxCell;
            if (descriptionCell == null) return;

            var description = channelTypeJToken.Value<string>("Description");
            // This write raises CellValueChanged on column 5. That event is ignored twice over:
            // ShieldEvent is set, and the column is not 3.
            descriptionCell.Value = description;
        }
    }
}

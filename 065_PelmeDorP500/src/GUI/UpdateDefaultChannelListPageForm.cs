/*
 * Shows a module's default channels in a grid, lets the user change each channel's OPC flag and
 * channel type, and sends the changes back to the server. On Load, RenderUI reads the module's Id
 * and ModuleType from the form's Tag and requests the channel list. For each channel it then asks
 * for the current type's description and the list of allowed types, and builds one row whose Tag
 * keeps that channel's JSON. Editing the type cell fetches the new type's description into the
 * next cell. OK validates every row through CheckChannelList, sends the update on a worker thread
 * and closes the form on the UI thread; closing pops the form from GUIStack and clears the
 * injected resources.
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
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateDefaultChannelListPageForm", Type = typeof(UpdateDefaultChannelListPageForm))]
    public partial class UpdateDefaultChannelListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// One logger shared by every instance of the form; each server call logs its start,
        /// success and failure here.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected client through which every request in this form goes; CloseUI sets it to null,
        /// so requests must not use this field once the form is closing.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Injected translator, used only by CheckChannelList to build the error caption and the
        /// per-channel message.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this form onto the stack and CloseUI pops it, so each Load must be
        /// paired with one close.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Re-entry guard for dataGridView_CellEndEdit and okBtn_Click: each handler returns at
        /// once while it is true, sets it on entry and clears it before leaving.
        /// </summary>
        private bool ShieldEvent;
      
        /// <summary>
        /// If Tag is not a JToken, or any request fails, the grid stays empty or partly filled, but
        /// the form is still pushed onto GUIStack.
        /// </summary>
        public void RenderUI()
        {
            JToken guiTagJToken = Tag as JToken;
            if (guiTagJToken != null)
            {
                string moduleId = guiTagJToken.Value<string>("Id");
                string moduleType = guiTagJToken.Value<string>("ModuleType");

                //获取所有通道清单
                log.Debug("调用数据库模块获取通道列表");
                JArray channelJArray = null;
                // The channel list is requested by module Id; the result is read from the local
                // variable once Request() returns, so on error channelJArray stays null and no
                // rows are built.
                ServerClient.CreateRequest("/Channel/GetChannelList", moduleId)
                    .Success((channelListObject) =>
                    {
                        log.Debug("数据库模块成功获取通道列表");
                        channelJArray = channelListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道列表");
                    })
                    .Request();
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    foreach (JToken channelJToken in channelJArray)
                    {
                        string channelName = channelJToken.Value<string>("Name");
                        string dataType = channelJToken.Value<string>("DataType");

                        // IOType and ChannelType are not shown in their own columns; together with
                        // ModuleType they key both config requests made for this channel.
                        string ioType = channelJToken.Value<string>("IOType");
                        bool opcEnable = channelJToken.Value<bool>("OPC");
                        string channelType = channelJToken.Value<string>("ChannelType");
                        string channelTypeDesc = null;

                        //获取与通道名称匹配的通道类型
                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        JToken requestRecordJToekn = new JObject();
                        requestRecordJToekn["ModuleType"] = moduleType;
                        requestRecordJToekn["IOType"] = ioType;
                        requestRecordJToekn["ChannelType"] = channelType;
                        // One request per channel for the description of its stored type; if it
                        // fails or returns nothing, channelTypeDesc stays null and the description
                        // cell is left empty.
                        ServerClient.CreateRequest("/Config/Channel/GetChannelType", requestRecordJToekn)
                            .Success((channelTypeObject) =>
                            {
                                log.Debug("配置模块成功获取通道类型");
                                channelTypeJToken = channelTypeObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型");
                            })
                            .Request();
                        if (channelTypeJToken != null)
                        {
                            channelTypeDesc = channelTypeJToken.Value<string>("Description");
                        }

                        //创建datagridview行
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        // The row keeps the whole channel JSON: CheckChannelList reads Id and Name
                        // from it and dataGridView_CellEndEdit reads IOType.
                        dataGridViewRow.Tag = channelJToken;

                        //如果是单元格是只读，那么需要使用DataGridViewTextBoxCell代替DataGridViewTextBoxColumn默认的单元格样式
                        //默认的单元格样式的只读状态不能通过颜色变现出来，所以只读的单元格需要使用DataGridViewTextBoxCell这类单元格样式

                        //一,通道名称列，只读
                        DataGridViewTextBoxCell nameColumnTextBoxCell = new DataGridViewTextBoxCell();
                        nameColumnTextBoxCell.Value = channelName;
                        // Cells are inserted at indices 0 to 4 to match the designer columns Name,
                        // DataType, OPC, ChannelType and Description; CheckChannelList and
                        // dataGridView_CellEndEdit find the OPC, type and description cells by
                        // indices 2, 3 and 4, so this order must not change.
                        dataGridViewRow.Cells.Insert(0, nameColumnTextBoxCell);


                        //二,数据类型列，只读
                        DataGridViewTextBoxCell dataTypeColumnTextBoxCell = new DataGridViewTextBoxCell();
                        dataTypeColumnTextBoxCell.Value = dataType;
                        dataGridViewRow.Cells.Insert(1, dataTypeColumnTextBoxCell);

                        //三，OPC同步列，可编辑
                        DataGridViewCheckBoxCell opcColumnCheckBoxCell = new DataGridViewCheckBoxCell();
                        opcColumnCheckBoxCell.Value = opcEnable;
                        dataGridViewRow.Cells.Insert(2, opcColumnCheckBoxCell);


                        //四，通道类型,可编辑
                        DataGridViewComboBoxCell channelTypeColumnTextBoxCell = new DataGridViewComboBoxCell();

                        //获取与通道名称匹配的全部通道类型
                        log.Debug("调用配置模块获取通道类型列表");
                        JArray channelTypeJArray = null;
                        JToken pageJToken = new JObject();
                        pageJToken["ModuleType"] = moduleType;
                        pageJToken["IOType"] = ioType;
                        pageJToken["ChannelType"] = channelType;
                        // A second request per channel, with the same body, fetches every type
                        // allowed for it; with 10 channels the form makes 1 list request plus 20
                        // config requests before it is shown.
                        ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", pageJToken)
                            .Success((channelTypeListObject) =>
                            {
                                log.Debug("配置模块成功获取通道类型");
                                channelTypeJArray = channelTypeListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型");
                            })
                            .Request();

                        //根据查询到的全部通道类型创建动态列显示数据
                        if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                        {
                            // Each allowed type becomes a row with a Name to display and a Value
                            // to store, and the table becomes the combo cell's data source.
                            DataTable channelTypeListDataTable = new DataTable();
                            channelTypeListDataTable.Columns.Add("Name");
                            channelTypeListDataTable.Columns.Add("Value");
                            foreach (JToken channelTypeJToekn in channelTypeJArray)
                            {
                                string channelTypeName = channelTypeJToekn.Value<string>("Name");
                                string channelTypeValue = channelTypeJToekn.Value<string>("Value");

                                DataRow dataRow = channelTypeListDataTable.NewRow();
                                dataRow["Name"] = channelTypeName;
                                dataRow["Value"] = channelTypeValue;
                                channelTypeListDataTable.Rows.Add(dataRow);
                            }
                            // Name is what the user sees; the Value is read back through ChosenValue and sent
                            // as ChannelType.
                            channelTypeColumnTextBoxCell.DisplayMember = "Name";
                            channelTypeColumnTextBoxCell.ValueMember = "Value";
                            // The data source is set only when the type list is non-empty;
                            // otherwise the combo cell has no items to choose from.
                            channelTypeColumnTextBoxCell.DataSource = channelTypeListDataTable;
                        }

                        //绑定与通道名称匹配的通道类型
                        channelTypeColumnTextBoxCell.Value = channelTypeColumnTextBoxCell.ValueFor(channelType);
                        // The type cell is inserted even without a data source, so every row has
                        // five cells.
                        dataGridViewRow.Cells.Insert(3, channelTypeColumnTextBoxCell);

                        //五,通道类型名称说明，只读
                        DataGridViewTextBoxCell channelTypeDescColumnTextBoxCell = new DataGridViewTextBoxCell();
                        channelTypeDescColumnTextBoxCell.Value = channelTypeDesc;
                        dataGridViewRow.Cells.Insert(4, channelTypeDescColumnTextBoxCell);

                        // The grid does not allow user-added rows, so every row in it comes from
                        // this loop and carries a channel Tag.
                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
            GUIStack.Push(this);
        }
        /// <summary>
        /// Runs from FormClosing, after both OK and Cancel; it pops the form and then clears the
        /// resource fields, so GUIStack.Pop must come before GUIStack is set to null.
        /// </summary>
        public void CloseUI()
        {
            GUIStack.Pop();
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        public UpdateDefaultChannelListPageForm()
        {
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first type cell edited would otherwise
            // make it on binding its list, and the grid, rebinding, would commit the cell with its list item's text.
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// Builds one {ChannelId, OPC, ChannelType} object per row, with OPC and type taken from
        /// the grid cells and Id from the row Tag. It stops at the first row whose type is empty,
        /// shows that channel's name in an error box and returns null. Example: rows A (type
        /// chosen) and B (no type) show a message naming B and return null. An empty grid returns
        /// null without any message.
        /// </summary>
        private JArray CheckChannelList()
        {
            log.Debug("检查用户的输入是否正确...");
            string errorInfo = LanguageHelper.Translate("${P500.Channel.MessageType.Error}");
            string channelTypeNullStr = LanguageHelper.Translate("${P500.Channel.GUI.ChannelTypeNULLByName}");
            JArray requestConfigArray = null;
            string isValid = null;
            // With zero rows requestConfigArray stays null; okBtn_Click treats null and an empty
            // array the same and sends nothing.
            int rowCount = dataGridView.Rows.Count;
            if (rowCount > 0)
            {
                requestConfigArray = new JArray();
                foreach (DataGridViewRow dataGridViewRow in dataGridView.Rows)
                {
                    if (!dataGridViewRow.IsNewRow)
                    {
                        JToken channelJToken = dataGridViewRow.Tag as JToken;
                        // Rows whose Tag is not a channel JToken are skipped without an error and
                        // left out of the request.
                        if (channelJToken != null)
                        {
                            string channelId = channelJToken.Value<string>("Id");
                            string channelName = channelJToken.Value<string>("Name");
                            bool opcEnable = false;
                            string channelType = null;

                            //获取信息
                            DataGridViewCheckBoxCell opcColumnCheckBoxCell = dataGridViewRow.Cells[2] as DataGridViewCheckBoxCell;
                            if (opcColumnCheckBoxCell != null)
                            {
                                // Convert.ToBoolean turns a null cell value into false, so an
                                // unticked, never-set checkbox is sent as OPC false.
                                opcEnable = Convert.ToBoolean(opcColumnCheckBoxCell.Value);
                            }
                            DataGridViewComboBoxCell channelTypeColumnComboBoxCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                            if (channelTypeColumnComboBoxCell != null)
                            {
                                channelType = channelTypeColumnComboBoxCell.ChosenValue() as string;
                            }

                            if (channelType == null || channelType.Length < 1)
                            {
                                // The translated text is used as a format string with the
                                // channel's name as its argument.
                                isValid = String.Format(channelTypeNullStr, channelName);
                                break;
                            }
                            else
                            {
                                JToken requestConfigJToken = new JObject();
                                requestConfigJToken["ChannelId"] = channelId;
                                requestConfigJToken["OPC"] = opcEnable;
                                requestConfigJToken["ChannelType"] = channelType;
                                requestConfigArray.Add(requestConfigJToken);
                            }
                        }
                    }
                }
            }
            log.Debug("检查完成");
            if (isValid != null && isValid.Length > 0)
            {
                // The box is owned by this form, and returning null keeps the form open so the
                // user can pick the missing type.
                MessageBox.Show(this, isValid, errorInfo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return requestConfigArray;
        }
        /// <summary>
        /// Paints a 1-based row number centred in the row header after each row is drawn; row index
        /// 0 shows "1" and row index 9 shows "10".
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            string index = (e.RowIndex + 1).ToString();
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // The text box spans the row header only: from the row's left edge, RowHeadersWidth
            // wide and as tall as the row.
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(index, this.Font, SystemBrushes.ControlText, headerBounds, format);
        }
        /// <summary>
        /// Running RenderUI on Load fills the grid before the form is first shown.
        /// </summary>
        private void UpdateChannelListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
        /// <summary>
        /// Any close, by Cancel, OK or the window frame, goes through CloseUI.
        /// </summary>
        private void UpdateChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Only an edit in column 3 does anything: it asks the config module for the newly chosen
        /// type's description and writes it into column 4 of the same row.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                int columnIndex = e.ColumnIndex;

                //若是更改的是通道类型,那么通道类型说明覆盖对应被联动的单元格的数据

                if (columnIndex == 3)//通道类型列
                {
                    JToken guiTagJToken = Tag as JToken;
                    if (guiTagJToken != null)
                    {
                        string moduleType = guiTagJToken.Value<string>("ModuleType");

                        //获取数据变更的行
                        int rowIndex = e.RowIndex;
                        // A negative row index, such as a header cell, is ignored.
                        if (rowIndex >= 0)
                        {
                            DataGridViewRow dataGridViewRow = this.dataGridView.Rows[rowIndex];
                            if (dataGridViewRow != null)
                            {
                                //获取IO类型的通道类型匹配情况
                                JToken channelJToken = dataGridViewRow.Tag as JToken;
                                if (channelJToken != null)
                                {
                                    string ioType = channelJToken.Value<string>("IOType");

                                    //获取目标联动单元格(通道类型列)
                                    DataGridViewComboBoxCell channelTypeComboBoxCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                                    if (channelTypeComboBoxCell != null)
                                    {
                                        string channelType = channelTypeComboBoxCell.ChosenValue() as string;

                                        // When no type is chosen, the description cell keeps its
                                        // previous text.
                                        if (channelType != null && channelType.Length > 0)
                                        {
                                            //获取关联数据
                                            string channelTypeDesc = null;
                                            log.Debug("调用配置模块获取通道类型");
                                            JToken channelTypeJToken = null;
                                            JToken requestRecordJToekn = new JObject();
                                            requestRecordJToekn["ModuleType"] = moduleType;
                                            requestRecordJToekn["IOType"] = ioType;
                                            requestRecordJToekn["ChannelType"] = channelType;
                                            ServerClient.CreateRequest("/Config/Channel/GetChannelType", requestRecordJToekn)
                                                .Success((channelTypeObject) =>
                                                {
                                                    log.Debug("配置模块成功获取通道类型");
                                                    channelTypeJToken = channelTypeObject as JToken;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取通道类型");
                                                })
                                                .Request();
                                            // If the request fails, channelTypeDesc stays null and
                                            // the description cell is cleared rather than left
                                            // with the old type's text.
                                            if (channelTypeJToken != null)
                                            {
                                                channelTypeDesc = channelTypeJToken.Value<string>("Description");
                                            }

                                            //填充目标联动单元格
                                            DataGridViewTextBoxCell channelTypeDescTextBoxCell = dataGridViewRow.Cells[4] as DataGridViewTextBoxCell;
                                            if (channelTypeDescTextBoxCell != null)
                                            {
                                                channelTypeDescTextBoxCell.Value = channelTypeDesc;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Closes without sending anything; FormClosing still runs CloseUI.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// If validation returns null or an empty array, nothing is sent and the form stays open.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改通道列表的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken guiTagJToken = Tag as JToken;
                if (guiTagJToken != null)
                {
                    //检查输入数据的合法性
                    JArray channelJArray = CheckChannelList();
                    if (channelJArray != null && channelJArray.Count > 0)
                    {
                        log.Debug("调用异步任务模块修改默认通道列表");
                        IEventServerClient serverClient = ServerClient;
                        IGUIStack guiStack = GUIStack;
                        // The update request runs on a new thread so the UI thread is not blocked,
                        // and the form closes only after the request ends, on success or on error.
                        new Thread(() =>
                        {
                            serverClient.CreateRequest("/Actuator/Channel/Default/UpdateChannelList", channelJArray)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功修改默认通道列表");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功修改默认通道列表");
                                })
                                .Request();
                            // Close must run on the UI thread, so it goes through the root GUI's
                            // Invoke; closing triggers CloseUI, which clears GUIStack, so the thread
                            // uses the references copied before it started.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                // Visible is checked so that a form already closed while the
                                // request ran, for example by Cancel, is not closed a second time.
                                if (Visible) Close();
                            }));
                        }).Start();
                    }
                }
                // The guard is released as soon as the thread starts, so it covers only validation
                // and the start of the request, not its completion.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

    }
}

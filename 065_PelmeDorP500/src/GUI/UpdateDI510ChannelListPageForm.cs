/*
 * Shows every channel of one physical module in a grid, lets the user change each channel's OPC
 * flag and channel type, and sends the whole list back to the server. The module comes from the
 * form's Tag as JSON with "Id" and "ModuleType". When the form loads, RenderUI fetches the
 * channels and, for each one, its type description and its allowed types, and keeps the channel
 * JSON in each row's Tag. Editing a type cell looks up that type's description again. OK runs
 * CheckChannelList, which calls CheckChannel for each row, then posts the result on a worker
 * thread. Closing the form calls CloseUI, and the ShieldEvent flag is shared by the edit and OK
 * handlers.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// 修改DI510全部通道的表单类
    /// </summary>
    [AppUI(Name = "UpdateDI510ChannelListPageForm", Type = typeof(UpdateDI510ChannelListPageForm))]
    public partial class UpdateDI510ChannelListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 服务器客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言辅助对象 的UI资源
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI栈 的UI资源（解耦用）
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 防止重复提交的标志位
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 类对象
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateDI510ChannelListPageForm()
        {
            // Creates the five grid columns in the order name, data type, OPC, channel type,
            // description; every cell index used below (2, 3, 4) depends on this order.
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first type cell edited would otherwise
            // make it on binding its list, and the grid, rebinding, would commit the cell with its list item's text.
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// 渲染UI界面
        /// </summary>
        public void RenderUI()
        {
            // 获取参数对象
            if (!(this.Tag is JToken param))
            {
                // Without module JSON in Tag the form is still pushed onto the GUI stack, with an
                // empty grid.
                GUIStack.Push(this);
                return;
            }
            // 获取物理模块主键
            string moduleId = param.Value<string>("Id");
            // The module type is only used as a key in the configuration queries for each channel
            // below.
            string moduleType = param.Value<string>("ModuleType");
            // 调用数据库模块获取该物理模块下的通道列表
            log.Debug("调用数据库模块获取通道列表");
            // It stays null if the request fails or its result is not an array; the grid then
            // stays empty. The value is read right after Request(), so only a result that a
            // callback set before Request() returns is seen.
            JArray channelJArray = null;
            ServerClient.CreateRequest("/Channel/GetChannelList", moduleId)
            .Success((channelListObject) => // 执行成功的回调
            {
                log.Debug("数据库模块成功获取通道列表");
                // The "as" cast turns a result that is not an array into null instead of throwing.
                channelJArray = channelListObject as JArray;
            })
            .Error((ex) => // 执行失败的回调
            {
                log.Error(ex, "数据库模块未能成功获取通道列表");
            })
            .Request();
            // 如果获取到通道
            if (channelJArray != null && channelJArray.Count > 0)
            {
                // 将这些通道加入到 数据网格视图 中
                foreach (var token in channelJArray)
                {
                    // 获取通道名称
                    string name = token.Value<string>("Name");
                    // 获取数据类型
                    string dataType = token.Value<string>("DataType");
                    // 获取输入输出类型
                    string ioType = token.Value<string>("IOType");
                    // 是否是OPC
                    bool opc = token.Value<bool>("OPC");
                    // 获取通道类型
                    string channelType = token.Value<string>("ChannelType");
                    // 获取通道类型描述
                    string channelTypeDescription = null;
                    log.Debug("调用配置模块获取通道类型");
                    JToken channelTypeJToken = null;
                    // Query for the description of the channel's current type. For N channels this
                    // loop makes 2N requests after the one list request.
                    JToken checkParam = new JObject();
                    checkParam["ModuleType"] = moduleType;
                    checkParam["IOType"] = ioType;
                    checkParam["ChannelType"] = channelType;
                    ServerClient.CreateRequest("/Config/Channel/GetChannelType", checkParam)
                    .Success((channelTypeObject) => // 执行成功的回调
                    {
                        log.Debug("配置模块成功获取通道类型");
                        channelTypeJToken = channelTypeObject as JToken;
                    })
                    .Error((ex) => // 执行失败的回调
                    {
                        log.Error(ex, "配置模块未能成功获取通道类型");
                    })
                    .Request();
                    // If the lookup failed, the description stays null and the description cell is
                    // left blank.
                    if (channelTypeJToken != null)
                    {
                        channelTypeDescription = channelTypeJToken.Value<string>("Description");
                    }
                    // 在 数据表格 中加入本行
                    DataGridViewRow row = new DataGridViewRow();
                    // 将通道的业务数据保存到 行的标签 中
                    row.Tag = token;
                    // 名称:
                    var nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = name;
                    // Cells are inserted at 0 to 4, matching the designer's column order.
                    row.Cells.Insert(0, nameCell);
                    // 数据类型:
                    var dataTypeCell = new DataGridViewTextBoxCell();
                    dataTypeCell.Value = dataType;
                    row.Cells.Insert(1, dataTypeCell);
                    // OPC:
                    var opcCell = new DataGridViewCheckBoxCell();
                    opcCell.Value = opc;
                    row.Cells.Insert(2, opcCell);
                    // 通道类型
                    var channelTypeListCell = new DataGridViewComboBoxCell();
                    //     装配下拉菜单
                    log.Debug("调用配置模块获取通道类型列表");
                    // Asks for the types this channel may take, using the same module type, IO
                    // type and current type as the description query.
                    JArray channelTypeJArray = null;
                    var listParam = new JObject();
                    listParam["ModuleType"] = moduleType;
                    listParam["IOType"] = ioType;
                    listParam["ChannelType"] = channelType;
                    ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", listParam)
                    .Success((channelTypeListObject) => // 执行成功的回调
                    {
                        log.Debug("配置模块成功获取通道类型");
                        channelTypeJArray = channelTypeListObject as JArray;
                    })
                    .Error((ex) => // 执行失败的回调
                    {
                        log.Error(ex, "配置模块未能成功获取通道类型");
                    })
                    .Request();
                    // With no list returned, the combo cell gets no data source, but ValueFor is
                    // still called with the stored type.
                    if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                    {
                        // Each item becomes a row whose "Name" is shown in the drop-down and whose
                        // "Value" is what the cell stores and what ChosenValue returns later.
                        DataTable channelTypeListDT = new DataTable();
                        channelTypeListDT.Columns.Add("Name");
                        channelTypeListDT.Columns.Add("Value");
                        foreach (var channelTypeItem in channelTypeJArray)
                        {
                            string typeName = channelTypeItem.Value<string>("Name");
                            string typeValue = channelTypeItem.Value<string>("Value");
                            DataRow typeRow = channelTypeListDT.NewRow();
                            typeRow["Name"] = typeName;
                            typeRow["Value"] = typeValue;
                            channelTypeListDT.Rows.Add(typeRow);
                        }
                        channelTypeListCell.DisplayMember = "Name";
                        channelTypeListCell.ValueMember = "Value";
                        channelTypeListCell.DataSource = channelTypeListDT;
                    }
                    //     选中当前的类型
                    channelTypeListCell.Value = channelTypeListCell.ValueFor(channelType);
                    row.Cells.Insert(3, channelTypeListCell);
                    // 描述
                    var descriptionCell = new DataGridViewTextBoxCell();
                    descriptionCell.Value = channelTypeDescription;
                    row.Cells.Insert(4, descriptionCell);
                    // The row's Tag keeps the full channel JSON, which CheckChannel and the edit
                    // handler read later for Id, Name and IOType.
                    dataGridView.Rows.Add(row);
                }
            }
            // 最后，把本窗体压入GUI栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭UI界面
        /// </summary>
        public void CloseUI()
        {
            // The null check makes a second call skip the Pop. Clearing the fields also marks the
            // form as closed for the OK handler's worker thread.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// 检查通道信息并返回通道参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns>返回通道参数</returns>
        private JToken CheckChannel(DataGridViewRow param)
        {
            // A null row or a row without channel JSON returns null without showing any message.
            // That still makes CheckChannelList reject the whole list.
            if (param == null)
            {
                return null;
            }
            // 获取业务数据
            JToken channelJToken = param.Tag as JToken;
            if (channelJToken == null)
            {
                return null;
            }
            // 获取通道主键
            string channelId = channelJToken.Value<string>("Id");
            // 获取通道名称
            string channelName = channelJToken.Value<string>("Name");
            // 获取OPC
            bool opc = false;
            if (param.Cells[2] is DataGridViewCheckBoxCell opcCell)
            {
                // Convert.ToBoolean treats a null cell value as false.
                opc = Convert.ToBoolean(opcCell.Value);
            }
            // 获取通道类型
            string channelType = null;
            if (param.Cells[3] is DataGridViewComboBoxCell cc)
            {
                // The "as string" cast turns any value that is not a string into null, which fails
                // the check below.
                channelType = cc.ChosenValue() as string;
            }
            // A missing or empty type is the only failure that shows a message, which names the
            // channel so the user can find the row.
            if (channelType == null || channelType.Length < 1)
            {
                // 获取描述信息，然后报错
                string title = LanguageHelper.Translate("${P500.Channel.MessageType.Error}");
                string format = LanguageHelper.Translate("${P500.Channel.GUI.ChannelTypeNULLByName}");
                string message = string.Format(format, channelName);
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // 装配通道参数
            var channelParam = new JObject();
            channelParam["ChannelId"] = channelId;
            channelParam["OPC"] = opc;
            channelParam["ChannelType"] = channelType;
            // 返回通道参数
            return channelParam;
        }

        /// <summary>
        /// 检查数据网格视图的信息并返回通道列表参数
        /// </summary>
        /// <returns>通道列表参数</returns>
        private JToken CheckChannelList()
        {
            log.Debug("检查用户的输入是否正确...");
            // Returns null when Tag holds no module JSON, because the request needs the module Id
            // as ParentId.
            if (!(Tag is JToken param))
            {
                log.Debug("检查完成");
                return null;
            }
            // 获取物理模块主键
            string moduleId = param.Value<string>("Id");
            // 如果至少有一行，则开始检查通道类型
            int channelCount = this.dataGridView.Rows.Count;
            // An empty grid returns null without a message, so OK then does nothing.
            if (channelCount < 1)
            {
                log.Debug("检查完成");
                return null;
            }
            JArray channelParamJArray = new JArray();
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                // The placeholder row for new entries has no channel data and is skipped.
                if (row.IsNewRow)
                {
                    continue;
                }
                // The first row that fails stops the loop, so at most one error message appears
                // per click.
                var channelParam = CheckChannel(row);
                if (channelParam == null)
                {
                    // 报错 表示未通过检查
                    channelParamJArray = null;
                    break;
                }
                else
                {
                    channelParamJArray.Add(channelParam);
                }
            }
            if (channelParamJArray == null)
            {
                log.Debug("检查完成");
                return null;
            }
            // Reached when every row was the placeholder row.
            if (channelParamJArray.Count < 1)
            {
                // 如果没有通道 也报错
                log.Debug("检查完成");
                return null;
            }
            // Example: two valid rows give {"ParentId": moduleId, "ChannelList": [{ChannelId, OPC,
            // ChannelType}, {…}]}.
            var channelListParam = new JObject();
            channelListParam["ParentId"] = moduleId;
            channelListParam["ChannelList"] = channelParamJArray;
            log.Debug("检查完成");
            // 返回通道列表参数
            return channelListParam;
        }

        /// <summary>
        /// 在数据网格视图中写行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            // Row numbers start at one: RowIndex 0 is drawn as "1".
            string numToString = (e.RowIndex + 1).ToString();
            StringFormat numFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle starts at the row's left edge and is as wide as the row header, so the
            // number is centered inside the header.
            Rectangle rectangle = new Rectangle(
                e.RowBounds.Left, e.RowBounds.Top, 
                dataGridView.RowHeadersWidth, e.RowBounds.Height);
            // Drawn with the form's Font, not the grid's.
            e.Graphics.DrawString(numToString, Font,
                SystemBrushes.ControlText, rectangle, numFormat);
        }

        /// <summary>
        /// RenderUI runs on Load, so the caller has to set Tag before showing the form.
        /// </summary>
        private void UpdateChannelListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Every close, from Cancel, the window or the worker thread, goes through here and
        /// releases the stack entry and resources.
        /// </summary>
        private void UpdateChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Runs after a cell edit is committed; only a change in the channel type column triggers a
        /// new description lookup.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // 检查是否要屏蔽
            if (ShieldEvent)
            {
                return;
            }
            // Set before any work, and cleared on every return path, so an edit arriving during
            // the lookup, or an OK click during it, is ignored.
            ShieldEvent = true;
            // 只处理对通道类型的编辑
            int colIdx = e.ColumnIndex;
            if (colIdx != 3)
            {
                ShieldEvent = false;
                return;
            }
            // 获取物理模块类型
            if (!(this.Tag is JToken moduleJToken))
            {
                ShieldEvent = false;
                return;
            }
            string moduleType = moduleJToken.Value<string>("ModuleType");
            // 获取这是编辑哪一行
            int rowIdx = e.RowIndex;
            // A negative index is the column header, not a data row.
            if (rowIdx < 0)
            {
                ShieldEvent = false;
                return;
            }
            DataGridViewRow row = dataGridView.Rows[rowIdx];
            if (row == null)
            {
                ShieldEvent = false;
                return;
            }
            // 获取这一行的业务数据
            if (!(row.Tag is JToken channelJToken))
            {
                ShieldEvent = false;
                return;
            }
            // 获取输入输出类型
            string ioType = channelJToken.Value<string>("IOType");
            // 获取通道类型
            if (!(row.Cells[3] is DataGridViewComboBoxCell channelTypeComboBox))
            {
                ShieldEvent = false;
                return;
            }
            // Reads the value just committed, which is the Value member of the chosen drop-down
            // row.
            string channelType = channelTypeComboBox.ChosenValue() as string;
            if (channelType == null || channelType.Length < 1)
            {
                ShieldEvent = false;
                return;
            }
            // 查询通道类型描述
            string channelTypeDescription = null;
            log.Debug("调用配置模块获取通道类型");
            JToken channelTypeJToken = null;
            var param = new JObject();
            param["ModuleType"] = moduleType;
            param["IOType"] = ioType;
            param["ChannelType"] = channelType;
            // Same description query as in RenderUI, but with the newly chosen type and the row's
            // stored IOType.
            ServerClient.CreateRequest("/Config/Channel/GetChannelType", param)
            .Success((channelTypeObject) => // 执行成功的回调
            {
                log.Debug("配置模块成功获取通道类型");
                channelTypeJToken = channelTypeObject as JToken;
            })
            .Error((ex) => // 执行失败的回调
            {
                log.Error(ex, "配置模块未能成功获取通道类型");
            })
            .Request();
            if (channelTypeJToken != null)
            {
                channelTypeDescription = channelTypeJToken.Value<string>("Description");
            }
            // 修改行的描述
            if (row.Cells[4] is DataGridViewTextBoxCell descriptionCell)
            {
                // A failed lookup writes null, which clears the old description instead of leaving
                // a stale one.
                descriptionCell.Value = channelTypeDescription;
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// Nothing is sent; closing fires FormClosing, which runs CloseUI.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // 关闭表单
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // 检查是否要屏蔽
            log.Debug("修改通道列表的按钮点击事件...");
            // This flag is shared with the cell edit handler, so a click while a description
            // lookup runs is dropped.
            if (ShieldEvent)
            {
                log.Debug("事件完成");
                return;
            }
            ShieldEvent = true;

            // 获取物理模块类型
            if (!(this.Tag is JToken moduleJToken))
            {
                ShieldEvent = false;
                log.Debug("事件完成");
                return;
            }

            // 检查用户的输入
            var updateChannelListParam = CheckChannelList();
            // Validation has already shown any message the user needs; the form stays open so the
            // rows can be fixed.
            if (updateChannelListParam == null)
            {
                ShieldEvent = false;
                log.Debug("事件完成");
                return;
            }

            // 调用 异步任务模块 进行更新通道的工作
            log.Debug("调用异步任务模块修改DI510通道列表");
            // Copied into locals because CloseUI sets these fields to null when the form closes,
            // and the worker thread may still be running then.
            var serverClient = ServerClient;
            var guiStack = GUIStack;
            // Request() runs on this worker thread instead of the UI thread, and the form is
            // closed after it returns, whether it succeeded or failed.
            var runnableThread = new Thread(() =>
            {
                serverClient.CreateRequest("/Actuator/Channel/DI510/UpdateChannelList", updateChannelListParam)
                .Success((_) => // 执行成功的回调
                {
                    log.Debug("异步任务模块成功修改DI510通道列表");
                })
                .Error((ex) => // 执行失败的回调
                {
                    log.Error(ex, "异步任务模块未能成功修改DI510通道列表");
                })
                .Request();
                // 主线程关闭本窗体, unless it was closed meanwhile (CloseUI has then cleared GUIStack,
                // and the form has no window left to Invoke on), through the root GUI.
                guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    if (Visible) Close();
                }));
            });
            // The thread is not a background thread, so it keeps running until its request and
            // close are done.
            runnableThread.Start();
            // Cleared as soon as the thread starts, not when the request finishes.
            ShieldEvent = false;
            log.Debug("事件完成");
        }
    }
}

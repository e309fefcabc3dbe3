/*
 * Lists one module's channels in a grid and lets the user change each channel's type and OPC flag,
 * then sends the changes. On Load, RenderUI reads the module from Tag, fetches its channels and,
 * for each one, the types it may take, builds one row per channel, and pushes the form onto
 * GUIStack. Choosing a type in a row fetches that type's description into the row. Save checks
 * every row, sends the result on a worker thread and then closes the form; closing pops the GUI
 * stack. ShieldEvent keeps the handlers from acting while the grid is being filled or another
 * handler is running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 规格汇集通道修改页面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ChannelList2UpdatePageForm", Type = typeof(ChannelList2UpdatePageForm))]
    public partial class ChannelList2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS EventServer客户端
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        /// GUI界面堆
        /// </summary>
        [AppResource("GUIStack")] public IGUIStack GUIStack;

        /// <summary>
        /// Re-entry guard shared by the constructor, RenderUI, saveBtn_Click and
        /// dataGridView_CellValueChanged; while it is true, the save and cell-change handlers
        /// return at once.
        /// </summary>
        private bool ShieldEvent;

        public ChannelList2UpdatePageForm()
        {
            // Raised around InitializeComponent so that no event raised during designer setup
            // reaches the handlers.
            ShieldEvent = true;
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first type cell edited would
            // otherwise make it on binding its list, and the grid, rebinding, would commit the cell with its list
            // item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;
            ShieldEvent = false;
        }

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            // Tag must be a JToken carrying "Id" and "ModuleType"; without it the grid stays
            // empty, but the form is still pushed at End.
            if (Tag is not JToken gainJToken) goto End;

            var channelId = gainJToken.Value<string>("Id");
            var moduleType = gainJToken.Value<string>("ModuleType");
            //读取通道列表
            log.Debug("调用数据库模块获取通道列表");
            JArray channelJArray = null;
            // The results are read right after Request(), so channelJArray is only filled if the
            // Success callback has already run; on error it stays null.
            ServerClient.CreateRequest("/Channel/GetChannelList", channelId)
                .Success(
                channelListObject =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();
            // A missing or empty list also jumps to End, which still lowers the flag and pushes
            // the form.
            if ((channelJArray == null) || (channelJArray.Count < 1)) goto End;

            foreach (var channelJToken in channelJArray)
            {
                var ioType = channelJToken.Value<string>("IOType");
                var channelType = channelJToken.Value<string>("ChannelType");
                var dataGridViewRow = new DataGridViewRow();
                // The row keeps its channel JToken, from which CheckRow reads "Id" and
                // dataGridView_CellValueChanged reads "IOType".
                dataGridViewRow.Tag = channelJToken;
                //通道名称
                var name = channelJToken.Value<string>("Name");
                var nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = name;
                // Cells go in at 0 to 4 in the designer's column order; CheckRow and
                // dataGridView_CellValueChanged find the type, OPC and description cells by the
                // fixed indexes 2, 3 and 4, so these must stay aligned.
                dataGridViewRow.Cells.Insert(0, nameCell);
                //通道数据类型
                var dataType = channelJToken.Value<string>("DataType");
                var dataTypeCell = new DataGridViewTextBoxCell();
                dataTypeCell.Value = dataType;
                dataGridViewRow.Cells.Insert(1, dataTypeCell);
                //通道类型
                JToken gainChannelTypeJToken = null;
                // Each row gets its own combo cell and list, because the allowed types depend on
                // the module, the channel's IO type and its current type; this makes one request
                // per channel.
                var channelTypeCell = new DataGridViewComboBoxCell();
                channelTypeCell.ValueMember = "Value";
                channelTypeCell.DisplayMember = "Name";
                {
                    //读取通道类型
                    log.Debug("调用配置模块获取通道类型列表");
                    JArray channelTypeJArray = null;
                    {
                        var param = new JObject();
                        param["ModuleType"] = moduleType;
                        param["IOType"] = ioType;
                        param["ChannelType"] = channelType;
                        ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", param)
                            .Success(
                            channelTypeListObject =>
                            {
                                log.Debug("配置模块成功获取通道类型列表");
                                channelTypeJArray = channelTypeListObject as JArray;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取通道类型列表");
                            })
                            .Request();
                    }
                    // If the type list is missing or empty, the cell is left with no DataSource
                    // and no value.
                    if ((channelTypeJArray != null) && (channelTypeJArray.Count > 0))
                    {
                        var channelTypeTable = new DataTable();
                        channelTypeTable.Columns.Add("OrderNumber");
                        channelTypeTable.Columns.Add("Name");
                        channelTypeTable.Columns.Add("Value");
                        channelTypeTable.Columns.Add("Description");
                        foreach (var channelTypeJToken in channelTypeJArray)
                        {
                            var newRow = channelTypeTable.NewRow();
                            var channelTypeName = channelTypeJToken.Value<string>("Name");
                            var valueInDatabase = channelTypeJToken.Value<string>("Value");
                            newRow["OrderNumber"] = channelTypeJToken.Value<int>("OrderNumber");
                            newRow["Name"] = channelTypeName;
                            newRow["Value"] = valueInDatabase;
                            newRow["Description"] = channelTypeJToken.Value<string>("Description");
                            channelTypeTable.Rows.Add(newRow);
                            // Remembers the entry whose Value equals the channel's stored type, so
                            // its Description can fill column 4; if several entries match, the
                            // last one wins.
                            if (valueInDatabase == channelType)
                            {
                                gainChannelTypeJToken = channelTypeJToken;
                            }
                        }
                        channelTypeCell.DataSource = channelTypeTable;
                        // Set after DataSource: the stored type (under Mono, which shows a cell's value as it is,
                        // the name of its entry; read back through ChosenValue).
                        channelTypeCell.Value = channelTypeCell.ValueFor(channelType);
                    }
                }
                dataGridViewRow.Cells.Insert(2, channelTypeCell);
                //OPC发布使能
                var isOpcChecked = channelJToken.Value<bool>("OPC");
                var opcCell = new DataGridViewCheckBoxCell();
                opcCell.Value = isOpcChecked;
                dataGridViewRow.Cells.Insert(3, opcCell);
                //通道描述
                string description = null;
                // With no matching entry the description cell stays null.
                if (gainChannelTypeJToken != null)
                {
                    description = gainChannelTypeJToken.Value<string>("Description");
                }
                var descriptionCell = new DataGridViewTextBoxCell();
                descriptionCell.Value = description;
                dataGridViewRow.Cells.Insert(4, descriptionCell);
                //添加行
                dataGridView.Rows.Add(dataGridViewRow);
            }
        // Reached on success and on every early exit, so the flag is always lowered and the form
        // always pushed.
        End:
            ShieldEvent = false;
            //压入GUI栈顶
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
            // GUIStack is set to null after popping, so a second CloseUI call does not pop the
            // stack again.
            if (GUIStack != null)
            {
                //弹出GUI栈顶项
                GUIStack.Pop();
                GUIStack = null;
            }
            //断开CSS接口
            ServerClient = null;
        }

        /// <summary>
        /// 检查表格中的记录
        /// </summary>
        /// <param name="row">需要检查的表格记录</param>
        /// <returns>更新的参数</returns>
        private JToken CheckRow(DataGridViewRow row)
        {
            // Returns null on any failure; CheckChannelList treats one null as a failure of the
            // whole list.
            JToken result = null;
            //行是否为空
            if (row == null) goto End;
            //行是否是最后的空行
            if (row.IsNewRow) goto End;
            //数据是否为空
            if (row.Tag is not JToken gainJToken) goto End;

            //通道标识
            var channelId = gainJToken.Value<string>("Id");

            //通道类型
            string channelType = null;
            {
                // Index 2 is the type column set up in RenderUI; any other cell type there is
                // logged and fails the row.
                if (row.Cells[2] is not DataGridViewComboBoxCell cell) { log.Error("无法获取通道类型单元格"); goto End; }
                channelType = cell.ChosenValue() as string;
            }
            //OPC发布使能
            var isOpcChecked = false;
            {
                if (row.Cells[3] is not DataGridViewCheckBoxCell cell) { log.Error("无法获取OPC单元格"); goto End; }
                isOpcChecked = (bool)cell.Value;
            }
            // Each update item has the form {ChannelId, ChannelType, OPC}.
            result = new JObject();
            result["ChannelId"] = channelId;
            result["ChannelType"] = channelType;
            result["OPC"] = isOpcChecked;
        End:
            return result;
        }

        /// <summary>
        /// 检查表格中的记录一致性
        /// </summary>
        /// <returns>返回检查成功的表格记录，失败返回NULL</returns>
        private JArray CheckChannelList()
        {
            // All or nothing: for example, with three rows where the second fails, the list is
            // cleared and null is returned; no partial update is sent.
            var result = new JArray();
            var correct = true;

            var rowCount = dataGridView.Rows.Count;
            // An empty grid counts as a failure.
            if (rowCount < 1)
            {
                correct = false;
                goto End;
            }

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                //行是否是最后的空行
                if (row.IsNewRow) continue;
                //检查该行
                JToken checkResult = CheckRow(row);
                if (checkResult == null)
                {
                    correct = false;
                    result.Clear();
                    break;
                }
                //添加检查数据
                result.Add(checkResult);
            }
        End:
            //判断是否一致
            if (correct)
            {
                //一致的情况下，如果存在有效的更新行则返回值
                if (result.Count > 0)
                {
                    return result;
                }
                // A check that passes with no rows also gives null, so the caller cannot tell this
                // case from a failure and simply does not save.
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 渲染表格行后缀
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (sender is not DataGridView dataGridView) return;

            // Draws a 1-based row number in the row header, e.g. RowIndex 0 shows "1".
            var lineNotation = (e.RowIndex + 1).ToString();
            var centerFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            // The rectangle is as wide as the header column and as tall as the row, and the text
            // is centred in it.
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(lineNotation, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// 保存按钮单击事件
        /// </summary>
        private void saveBtn_Click(object sender, System.EventArgs e)
        {
            // Blocks a second save, and cell-change handling, while a save is running; the flag
            // stays up until the worker thread closes the form.
            if (ShieldEvent) return;
            ShieldEvent = true;
            if (Tag is not JToken gainJToken) goto End;

            //检查表格中的记录一致性
            var updateChannelListParam = CheckChannelList();
            if (updateChannelListParam == null) goto End;

            // Copied to a local so that the worker keeps the client after CloseUI sets the field
            // to null.
            var serverClient = ServerClient;
            // The request runs off the UI thread, and the form is closed afterwards whether the
            // update succeeded or failed.
            var thread = new System.Threading.Thread(() =>
            {
                //调用异步任务模块修改通道列表
                log.Debug("调用异步任务模块修改通道列表");
                serverClient.CreateRequest("/Actuator/Channel/UpdateChannelList", updateChannelListParam)
                .Success(
                _ =>
                {
                    log.Debug("异步任务模块成功修改通道列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "异步任务模块未能成功修改通道列表");
                })
                .Request();
                //关闭界面
                try
                {
                    // Close must run on the UI thread. If the form is already closed or disposed,
                    // e.g. by Cancel during the save, Invoke throws one of the exceptions caught
                    // below and the thread just ends.
                    Invoke(new MethodInvoker(() =>
                    {
                        ShieldEvent = false;
                        Close();
                    }));
                }
                catch (System.ObjectDisposedException) { }
                catch (System.InvalidOperationException) { }
            });
            // A new Thread is a foreground thread by default, so the process stays alive until the
            // request and the close attempt finish.
            thread.Start();
            return;
        // Reached only when no save starts; a started save lowers the flag when it completes.
        End:
            ShieldEvent = false;
        }

        /// <summary>
        /// 取消按钮单击事件
        /// </summary>
        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            // Not guarded by ShieldEvent, so it also works during a save; closing runs CloseUI
            // through FormClosing.
            Close();
        }

        /// <summary>
        /// 表格元素值发生改变事件
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Besides the initial fill, this guard stops re-entry when the description cell is set
            // below, since that change raises this event again for column 4.
            if (ShieldEvent) return;
            ShieldEvent = true;
            if (Tag is not JToken gainJToken) goto End;

            var moduleType = gainJToken.Value<string>("ModuleType");
            var rowIndex = e.RowIndex;
            if (rowIndex < 0) goto End;
            //获取通道类型单元格
            var colIndex = e.ColumnIndex;
            // Only the type column needs a lookup; OPC changes are read directly at save time.
            if (colIndex == 2)
            {
                //获取该行
                var row = dataGridView.Rows[e.RowIndex];
                if (row == null) goto End;
                if (row.IsNewRow) goto End;
                //输入信号输出信号类型
                if (row.Tag is not JToken rowTag) goto End;
                var ioType = rowTag.Value<string>("IOType");
                //获取该行的通道类型单元格
                if (row.Cells[2] is not DataGridViewComboBoxCell channelTypeCell) goto End;
                //获取通道类型
                var channelType = channelTypeCell.ChosenValue() as string;

                //调用API获取通道类型
                log.Debug("调用配置模块获取通道类型");
                JToken channelTypeJToken = null;
                {
                    var param = new JObject();
                    param["ModuleType"] = moduleType;
                    param["IOType"] = ioType;
                    param["ChannelType"] = channelType;
                    // Asks for the single newly chosen type, with the same three parameters as the
                    // list request in RenderUI.
                    ServerClient.CreateRequest("/Config/Channel/GetChannelType", param)
                    .Success(
                    channelTypeObject =>
                    {
                        log.Debug("配置模块成功获取通道类型");
                        channelTypeJToken = channelTypeObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取通道类型");
                    })
                    .Request();
                }
                // If the lookup fails, the previous description stays.
                if (channelTypeJToken == null) goto End;

                //获取对应的描述单元格
                if (row.Cells[4] is not DataGridViewTextBoxCell descriptionCell) goto End;
                //获取描述
                var description = channelTypeJToken.Value<string>("Description");
                //修改该描述
                descriptionCell.Value = description;
            }
        End:
            ShieldEvent = false;
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void ChannelList2UpdatePageForm_Load(object sender, System.EventArgs e)
        {
            // Loading happens when the form is first shown, so Tag must be set before then.
            RenderUI();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        private void ChannelList2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close, whether by Cancel, by Save or by the window itself, pops the GUI stack
            // here.
            CloseUI();
        }
    }
}

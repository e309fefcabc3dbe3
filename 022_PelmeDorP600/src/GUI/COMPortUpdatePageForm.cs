/*
 * Lets the user edit the settings of each port belonging to the module held in the form's Tag,
 * then sends the edits back through the server client. On Load, RenderUI asks the server for the
 * port list and for the baud rate, CAN baud rate, data bit, check bit and stop bit choice lists,
 * then builds one grid row per port and keeps the port's JSON in the row Tag. On save,
 * CheckPortList runs CheckPort on every row, which reads the cells back by position and builds one
 * update object per port; a list is sent only if every row passes. ShieldEvent keeps saveBtn_Click
 * from starting while RenderUI or another save is running, and CloseUI drops the injected
 * references when the form closes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    [AppUI(
        Name = "COMPortUpdatePageForm",
        Type = typeof(COMPortUpdatePageForm))]
    [ToolboxItem(false)]
    public partial class COMPortUpdatePageForm
        : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sends every request this form makes: the six list lookups in RenderUI and the update in
        /// saveBtn_Click. CloseUI sets it to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Turns the ${...} keys into the error caption and the four empty-field messages that
        /// CheckPort shows.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public COMPortUpdatePageForm()
        {
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first cell edited would otherwise
            // make it on binding its list, and the grid, rebinding, would commit the cell blank.
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// True while RenderUI or saveBtn_Click runs. saveBtn_Click returns at once when it finds
        /// the flag set, so a save cannot begin in the middle of either.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Choice names for the combo cells, taken from the "Name" of each entry the server
        /// returns. A list is replaced only when its lookup yields a non-empty array. A failed
        /// lookup on a later render therefore keeps the earlier list, and on the first render it
        /// leaves the list null and the matching cells with no items.
        /// </summary>
        private List<string> BaudRateList;
        private List<string> CANBaudRateList;
        private List<string> CheckBitList;
        private List<string> DataBitList;
        private List<string> StopBitList;
        /// <summary>
        /// Message box caption and texts. RenderUI translates them only after it has found ports;
        /// until then they stay null.
        /// </summary>
        private string ErrorText;
        private string BaudRateNULLText;
        private string CheckBitNULLText;
        private string DataBitNULLText;
        private string StopBitNULLText;

        /// <summary>
        /// Rebuilds the grid from the server. Each do/while(false) works as an exit: a break skips
        /// the rest of its block, and the outer break jumps straight to ResumeLayout and the reset
        /// of ShieldEvent, so those two steps run on every early exit.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            dataGridView.SuspendLayout();

            do
            {
                // 获取Port列表
                var portSource = this.Tag as JToken;
                // Without a JToken in Tag, nothing is cleared or loaded. Tag must therefore be set
                // before the form loads.
                if (portSource == null)
                    break;

                // Rows are cleared before the port lookup, so a failed or empty lookup leaves the
                // grid empty.
                dataGridView.Rows.Clear();
                var portModuleId = portSource.Value<string>("Id");
                JArray portJArray = null;
                log.Debug("调用数据库模块获取串行端口列表");
                // portJArray is read right after Request() returns, so it holds the list only if
                // the Success callback has already run by then. An error or a result that is not a
                // JArray leaves it null and ends the render.
                ServerClient.CreateRequest("/COM/GetPortList", portModuleId)
                    .Success(portListObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口列表");
                        portJArray = portListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口列表");
                    })
                    .Request();
                if (portJArray == null)
                    break;
                // An empty port list also ends the render, so the choice lists and the translated
                // texts are not loaded.
                if (portJArray.Count < 1)
                    break;

                do
                {
                    // 获取波特率列表
                    log.Debug("调用配置模块获取串行端口波特率列表");
                    JArray baudrateJArray = null;
                    // Uses the same pattern as the port lookup, but a failure here ends only this
                    // block. The rows are still built, using whatever baud rate list the field
                    // already holds.
                    ServerClient.CreateRequest("/COM/BaudRate/GetBaudRateList", null)
                        .Success(baudrateListObject =>
                        {
                            log.Debug("配置模块成功获取串行端口波特率列表");
                            baudrateJArray = baudrateListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口波特率列表");
                        })
                    .Request();

                    if (baudrateJArray == null)
                        break;
                    if (baudrateJArray.Count < 1)
                        break;

                    BaudRateList = new List<string>();
                    foreach (var baudrateJToken in baudrateJArray)
                    {
                        var baudrate = baudrateJToken.Value<string>("Name");
                        BaudRateList.Add(baudrate);
                    }
                } while (false);

                do
                {
                    // 获取CAN波特率列表
                    log.Debug("调用配置模块获取CAN串行端口波特率列表");
                    JArray baudrateJArray = null;
                    // Rows whose port type is "CAN" take their baud rate choices from this
                    // separate list instead of BaudRateList.
                    ServerClient.CreateRequest("/COM/CAN/BaudRate/GetBaudRateList", null)
                        .Success(baudrateListObject =>
                        {
                            log.Debug("配置模块成功获取CAN串行端口波特率列表");
                            baudrateJArray = baudrateListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取CAN串行端口波特率列表");
                        })
                    .Request();

                    if (baudrateJArray == null)
                        break;
                    if (baudrateJArray.Count < 1)
                        break;

                    CANBaudRateList = new List<string>();
                    foreach (var baudrateJToken in baudrateJArray)
                    {
                        var baudrate = baudrateJToken.Value<string>("Name");
                        CANBaudRateList.Add(baudrate);
                    }
                } while (false);

                do
                {
                    // 获取数据位列表
                    log.Debug("调用配置模块获取串行端口的数据位列表");
                    JArray databitJArray = null;
                    // The data bit, check bit and stop bit lookups below follow the same rules as
                    // the baud rate lookup, each filling its own field.
                    ServerClient.CreateRequest("/COM/DataBit/GetDataBitList", null)
                        .Success(databitListObject =>
                        {
                            log.Debug("配置模块成功获取串行端口的数据位列表");
                            databitJArray = databitListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的数据位列表");
                        })
                    .Request();

                    if (databitJArray == null)
                        break;
                    if (databitJArray.Count < 1)
                        break;

                    DataBitList = new List<string>();
                    foreach (var databitJToken in databitJArray)
                    {
                        var databit = databitJToken.Value<string>("Name");
                        DataBitList.Add(databit);
                    }
                } while (false);

                do
                {
                    // 获取校验位列表
                    log.Debug("调用配置模块获取串行端口的校验位列表");
                    JArray checkbitJArray = null;
                    ServerClient.CreateRequest("/COM/CheckBit/GetCheckBitList", null)
                        .Success(checkbitListObject =>
                        {
                            log.Debug("配置模块成功获取串行端口的校验位列表");
                            checkbitJArray = checkbitListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的校验位列表");
                        })
                    .Request();

                    if (checkbitJArray == null)
                        break;
                    if (checkbitJArray.Count < 1)
                        break;

                    CheckBitList = new List<string>();
                    foreach (var checkbitJToken in checkbitJArray)
                    {
                        var checkbit = checkbitJToken.Value<string>("Name");
                        CheckBitList.Add(checkbit);
                    }
                } while (false);

                do
                {
                    // 获取停止位列表
                    log.Debug("调用配置模块获取串行端口的停止位列表");
                    JArray stopbitJArray = null;
                    ServerClient.CreateRequest("/COM/StopBit/GetStopBitList", null)
                        .Success(stopbitListObject =>
                        {
                            log.Debug("配置模块成功获取串行端口的停止位列表");
                            stopbitJArray = stopbitListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的停止位列表");
                        })
                    .Request();

                    if (stopbitJArray == null)
                        break;
                    if (stopbitJArray.Count < 1)
                        break;

                    StopBitList = new List<string>();
                    foreach (var stopbitJToken in stopbitJArray)
                    {
                        var stopbit = stopbitJToken.Value<string>("Name");
                        StopBitList.Add(stopbit);
                    }
                } while (false);

                // 填充表
                foreach (var portJToken in portJArray)
                {
                    // The port's JSON stays in the row Tag; CheckPort reads the port Id from it
                    // when saving.
                    var dataGridViewRow = new DataGridViewRow();
                    dataGridViewRow.Tag = portJToken;

                    // 名称
                    var nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = portJToken.Value<string>("Name");
                    // Cells are inserted at fixed positions 0 to 6, matching the designer's column
                    // order. CheckPort reads cells 2 to 6 back by these same indices, so the two
                    // must change together.
                    dataGridViewRow.Cells.Insert(0, nameCell);

                    // 类型
                    var portTypeName = portJToken.Value<string>("PortTypeName");
                    var portTypeCell = new DataGridViewTextBoxCell();
                    portTypeCell.Value = portTypeName;
                    dataGridViewRow.Cells.Insert(1, portTypeCell);

                    // 波特率
                    var baudrate = portJToken.Value<string>("BaudRate");
                    var baudrateComboBoxCell = new DataGridViewComboBoxCell();

                    // This is an exact, case-sensitive comparison. A type of "CAN" gets the CAN
                    // list; any other type, including null, gets the ordinary baud rate list.
                    if(portTypeName == "CAN")
                    {
                        if (CANBaudRateList != null && CANBaudRateList.Count > 0)
                        {
                            foreach (var item in CANBaudRateList)
                            {
                                baudrateComboBoxCell.Items.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (BaudRateList != null && BaudRateList.Count > 0)
                        {
                            foreach (var item in BaudRateList)
                            {
                                baudrateComboBoxCell.Items.Add(item);
                            }
                        }
                    }

                    // The port's stored value is set whether or not it appears among the items
                    // just added.
                    baudrateComboBoxCell.Value = baudrate;
                    dataGridViewRow.Cells.Insert(2, baudrateComboBoxCell);

                    //数据位
                    var databit = portJToken.Value<string>("DataBit");
                    var databitComboBoxCell = new DataGridViewComboBoxCell();
                    if (DataBitList != null && DataBitList.Count > 0)
                    {
                        foreach (var item in DataBitList)
                        {
                            databitComboBoxCell.Items.Add(item);
                        }
                    }

                    databitComboBoxCell.Value = databit;
                    dataGridViewRow.Cells.Insert(3, databitComboBoxCell);

                    //校验位
                    var checkbit = portJToken.Value<string>("CheckBit");
                    var checkbitComboBoxCell = new DataGridViewComboBoxCell();
                    if (CheckBitList != null && CheckBitList.Count > 0)
                    {
                        foreach (var item in CheckBitList)
                        {
                            checkbitComboBoxCell.Items.Add(item);
                        }
                    }

                    checkbitComboBoxCell.Value = checkbit;
                    dataGridViewRow.Cells.Insert(4, checkbitComboBoxCell);

                    //停止位
                    var stopbit = portJToken.Value<string>("StopBit");
                    var stopbitComboBoxCell = new DataGridViewComboBoxCell();
                    if (StopBitList != null && StopBitList.Count > 0)
                    {
                        foreach (var item in StopBitList)
                        {
                            stopbitComboBoxCell.Items.Add(item);
                        }
                    }

                    stopbitComboBoxCell.Value = stopbit;
                    dataGridViewRow.Cells.Insert(5, stopbitComboBoxCell);

                    // 描述
                    var desCell = new DataGridViewTextBoxCell();
                    desCell.Value = portJToken.Value<string>("Description");
                    dataGridViewRow.Cells.Insert(6, desCell);

                    dataGridView.Rows.Add(dataGridViewRow);
                }

                // 多语言赋值
                ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
                BaudRateNULLText = LanguageHelper.Translate("${P600.GUI.COM.BaudRateNULL}");
                CheckBitNULLText = LanguageHelper.Translate("${P600.GUI.COM.CheckBitNULL}");
                DataBitNULLText = LanguageHelper.Translate("${P600.GUI.COM.DataBitNULL}");
                StopBitNULLText = LanguageHelper.Translate("${P600.GUI.COM.StopBitNULL}");
            } while (false);

            dataGridView.ResumeLayout(true);
            ShieldEvent = false;
        }

        /// <summary>
        /// Runs from FormClosing and drops this form's references to the server client and the
        /// language helper.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// Turns one grid row into an update object with PortId, BaudRate, CheckBit, DataBit,
        /// StopBit and Description, or returns null. It returns null silently for a null row, the
        /// new-row placeholder or a row without a JToken Tag. It also returns null after showing an
        /// error box for the first empty required value, tested in the order baud rate, check bit,
        /// data bit, stop bit. Only Description may be empty.
        /// </summary>
        private JToken CheckPort(DataGridViewRow param)
        {
            log.Debug("检查用户的输入是否正确...");

            JToken item = null;

            do
            {
                if (param == null)
                    break;
                if (param.IsNewRow)
                    break;
                var tag = param.Tag as JToken;
                if (tag == null)
                    break;
                var Id = tag.Value<string>("Id");
                string baudrate = null;
                string checkBit = null;
                string dataBit = null;
                string stopBit = null;
                string description = null;

                // 获取波特率
                DataGridViewComboBoxCell baudrateComboBoxCell = param.Cells[2] as DataGridViewComboBoxCell;
                if (baudrateComboBoxCell != null)
                {
                    // A value that is not a string, such as null when nothing was chosen, stays
                    // null here and counts as empty in the checks below.
                    baudrate = baudrateComboBoxCell.Value as string;
                }

                // 获取数据位
                DataGridViewComboBoxCell databitComboBoxCell = param.Cells[3] as DataGridViewComboBoxCell;
                if (databitComboBoxCell != null)
                {
                    dataBit = databitComboBoxCell.Value as string;
                }

                // 获取校验位
                DataGridViewComboBoxCell checkebitComboBoxCell = param.Cells[4] as DataGridViewComboBoxCell;
                if (checkebitComboBoxCell != null)
                {
                    checkBit = checkebitComboBoxCell.Value as string;
                }

                // 获取停止位
                DataGridViewComboBoxCell stopbitComboBoxCell = param.Cells[5] as DataGridViewComboBoxCell;
                if (stopbitComboBoxCell != null)
                {
                    stopBit = stopbitComboBoxCell.Value as string;
                }

                // 描述
                DataGridViewTextBoxCell desCell = param.Cells[6] as DataGridViewTextBoxCell;
                if (desCell != null)
                {
                    description = desCell.Value as string;
                }

                // 判断
                if (string.IsNullOrEmpty(baudrate))
                {
                    MessageBox.Show(this, BaudRateNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }

                if (string.IsNullOrEmpty(checkBit))
                {
                    MessageBox.Show(this, CheckBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }

                if (string.IsNullOrEmpty(dataBit))
                {
                    MessageBox.Show(this, DataBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }

                if (string.IsNullOrEmpty(stopBit))
                {
                    MessageBox.Show(this, StopBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }

                // For example, a port with Id "p1", baud rate "9600" and an empty description
                // yields {"PortId":"p1","BaudRate":"9600",...,"Description":null}.
                item = new JObject();

                item["PortId"] = Id;
                item["BaudRate"] = baudrate;
                item["CheckBit"] = checkBit;
                item["DataBit"] = dataBit;
                item["StopBit"] = stopBit;
                item["Description"] = description;
            } while (false);

            log.Debug("检查完成");
            return item;
        }

        /// <summary>
        /// Validates every row and returns the update array, or null when there is nothing valid to
        /// send. A Tag that is not a JToken, or an empty grid, gives null with no message. The
        /// first row CheckPort rejects stops the loop: with three rows and a blank stop bit in the
        /// second, one error box is shown, the third row is never checked and null is returned.
        /// </summary>
        private JArray CheckPortList()
        {
            JArray portArray = null;
            var checkValue = true;

            do
            {
                // 检查设备Tag是否存在
                var moduleToken = this.Tag as JToken;
                if (moduleToken == null)
                    break;

                // 显示数量
                var rowCount = dataGridView.Rows.Count;

                // 没有端口
                if (rowCount < 1)
                    break;
                portArray = new JArray();
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    var port1JToken = CheckPort(row);
                    if (port1JToken == null)
                    {
                        checkValue = false;
                        break;
                    }
                    portArray.Add(port1JToken);
                }
            } while (false);

            // Both null results mean the same thing to saveBtn_Click: send nothing.
            if (checkValue)
            {
                if (portArray != null && portArray.Count > 0)
                    return portArray;
                return null;
            }
            return null;
        }

        /// <summary>
        /// Loading the form is what first fills the grid.
        /// </summary>
        private void COMPortPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void COMPortPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Paints a row number, centred in the row header, after each row is drawn. The number is
        /// RowIndex + 1, except when RowIndex is above 1 and the row before it is hidden. Then it
        /// is (RowIndex + 1) / 2 + 1 with integer division, so RowIndex 3 and RowIndex 4 both show
        /// 3.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // This local hides the dataGridView field. The header width comes from the sender,
            // while the row lookup below reaches the field through "this."; the designer wires
            // this handler to that same grid.
            var dataGridView = sender as DataGridView;
            var rowIndex = (e.RowIndex + 1).ToString();
            if (e.RowIndex > 1)
            {
                var row = this.dataGridView.Rows[e.RowIndex - 1];
                if (!row.Visible)
                {
                    rowIndex = ((e.RowIndex + 1) / 2 + 1).ToString();
                }
            }
            var centerFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };

            // The rectangle spans from the row's left edge across the grid's RowHeadersWidth, so
            // the number sits in the header and not over the Name column.
            var headerBounds = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, System.Drawing.SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// Sends the edited ports and closes the form. Nothing is sent, and the form stays open,
        /// when Tag holds no JToken or CheckPortList returns null, which covers an empty grid and
        /// any row that fails validation. Every exit through break reaches the reset of
        /// ShieldEvent, so the button works again afterwards.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
                return;

            ShieldEvent = true;
            do
            {
                var moduleSource = this.Tag as JToken;
                if (moduleSource == null)
                    break;

                // 获取修改的端口列表
                var updatePortJArray = CheckPortList();
                if (updatePortJArray == null)
                    break;

                // 后台修改端口列表
                log.Debug("调用业务模块修改串行端口列表");
                // The form closes after Request() returns, unless the Error callback ran. Then the
                // failure is logged, the user is told, and the form stays open.
                var updateFailed = false;
                ServerClient.CreateRequest("/Business/COM/UpdatePortList", updatePortJArray)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改串行端口列表");
                    })
                    .Error(ex =>
                    {
                        updateFailed = true;
                        log.Error(ex, "业务模块未能成功修改串行端口列表");
                        MessageBox.Show(this, ex.Message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }).Request();

                if (updateFailed)
                    break;

                // Close raises FormClosing, which runs CloseUI.
                Close();
            } while (false);

            ShieldEvent = false;
        }
    }
}

/*
 * Shows the serial ports of one location in an editable grid and saves the edited settings back
 * through the event server client. The form's Tag, a JSON token with "Id" and "Redundance", must
 * be set before Load, which calls RenderUI. RenderUI fetches the port list, then fetches option
 * lists for each row and builds cells by hand, keeping each port's JSON token in row.Tag. On save,
 * CheckPortList runs CheckPort on every row; CheckPort writes the edited values into those same
 * tokens, and the collected tokens go out in one update request. CAN ports carry only a baud rate,
 * and with redundancy on, odd-numbered ports are hidden and the row numbering skips them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "COMPortPageForm", Type = typeof(COMPortPageForm))]
    public partial class COMPortPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Every request in this form, both loading and saving, goes through this client.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Used by CheckPort to translate the warning caption and the missing-value messages.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public COMPortPageForm()
        {
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first cell edited would otherwise
            // make it on binding its list, and the grid, rebinding, would commit the cell blank.
            BindingContext = new BindingContext();
        }

        #region IAppUI implementation

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Rebuilds the whole grid from the server on each call; rows already shown, and any
        /// unsaved edits in them, are discarded first.
        /// </summary>
        public void RenderUI()
        {
            dataGridView.Rows.Clear();

            // Without a JToken in Tag nothing is requested and the grid is left empty.
            JToken parentToken = this.Tag as JToken;
            if (parentToken != null)
            {
                string location = parentToken.Value<string>("Id");
                bool isRedund = parentToken.Value<bool>("Redundance");

                log.Debug("调用数据库模块获取串行端口列表");
                JArray portJArray = null;
                // portJArray is read straight after Request() returns, so rows appear only if the
                // success callback has already run by then; on error or a non-array result the
                // grid stays empty.
                this.ServerClient.CreateRequest("/COMPort/GetPortList", location).Success(portListObject =>
                {
                    log.Debug("数据库模块成功获取串行端口列表");
                    portJArray = portListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取串行端口列表");
                }).Request();

                if ((portJArray != null) && (portJArray.Count > 0))
                {
                    foreach (JToken port in portJArray)
                    {
                        DataGridViewRow row = new DataGridViewRow();
                        // CheckPort later reads the port type from this token and writes the
                        // edited values back into it, so the token travels with the row until
                        // save.
                        row.Tag = port;

                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = port.Value<string>("Name");
                        // Cells are inserted at indexes 0 to 6 in the same order as the designer's
                        // columns; CheckPort reads them back by these fixed indexes.
                        row.Cells.Insert(0, nameCell);

                        string portTypeName = port.Value<string>("PortTypeName");
                        DataGridViewTextBoxCell portTypeCell = new DataGridViewTextBoxCell();
                        portTypeCell.Value = portTypeName;
                        row.Cells.Insert(1, portTypeCell);

                        // Only the exact string "CAN" picks this branch; any other type name,
                        // including null, gets the full serial settings.
                        if (portTypeName == "CAN")
                        {
                            DataGridViewComboBoxCell baudRateCell = new DataGridViewComboBoxCell();
                            log.Debug("调用配置模块获取串行端口波特率列表");
                            JArray baudrateJArray = null;
                            // The CAN baud rate list is requested anew for every CAN row.
                            this.ServerClient.CreateRequest("/COM/CAN/BaudRate/GetBaudRateList", null).Success(baudrateListObject =>
                            {
                                log.Debug("配置模块成功获取串行端口波特率列表");
                                baudrateJArray = baudrateListObject as JArray;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取串行端口波特率列表");
                            }).Request();

                            if ((baudrateJArray != null) && (baudrateJArray.Count > 0))
                            {
                                foreach (JToken baudrate in baudrateJArray)
                                {
                                    baudRateCell.Items.Add(baudrate.Value<string>("Name"));
                                }
                            }
                            // The stored baud rate is shown as is, whether or not it appears among
                            // the fetched items.
                            baudRateCell.Value = port.Value<string>("BaudRate");
                            row.Cells.Insert(2, baudRateCell);

                            DataGridViewTextBoxCell dataBitCell = new DataGridViewTextBoxCell();
                            // Empty read-only text cells keep the row at seven cells so the
                            // description stays at index 6; CheckPort skips these indexes for CAN
                            // ports.
                            row.Cells.Insert(3, dataBitCell);
                            dataBitCell.ReadOnly = true;

                            DataGridViewTextBoxCell checkBitCell = new DataGridViewTextBoxCell();
                            row.Cells.Insert(4, checkBitCell);
                            checkBitCell.ReadOnly = true;

                            DataGridViewTextBoxCell stopBitCell = new DataGridViewTextBoxCell();
                            row.Cells.Insert(5, stopBitCell);
                            stopBitCell.ReadOnly = true;
                        }
                        else
                        {
                            DataGridViewComboBoxCell baudRateCell = new DataGridViewComboBoxCell();
                            log.Debug("调用配置模块获取串行端口波特率列表");
                            JArray baudrateJArray = null;
                            // Non-CAN rows use a different baud rate list than CAN rows, and each
                            // row makes four requests of its own: baud rate, data bit, check bit
                            // and stop bit.
                            this.ServerClient.CreateRequest("/COM/BaudRate/GetBaudRateList", null).Success(baudrateListObject =>
                            {
                                log.Debug("配置模块成功获取串行端口波特率列表");
                                baudrateJArray = baudrateListObject as JArray;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取串行端口波特率列表");
                            }).Request();

                            if ((baudrateJArray != null) && (baudrateJArray.Count > 0))
                            {
                                foreach (JToken baudrate in baudrateJArray)
                                {
                                    baudRateCell.Items.Add(baudrate.Value<string>("Name"));
                                }
                            }
                            baudRateCell.Value = port.Value<string>("BaudRate");
                            row.Cells.Insert(2, baudRateCell);

                            DataGridViewComboBoxCell dataBitCell = new DataGridViewComboBoxCell();
                            log.Debug("调用配置模块获取串行端口的数据位列表");
                            JArray databitJArray = null;
                            this.ServerClient.CreateRequest("/COM/DataBit/GetDataBitList", null).Success(databitListObject =>
                            {
                                log.Debug("配置模块成功获取串行端口的数据位列表");
                                databitJArray = databitListObject as JArray;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取串行端口的数据位列表");
                            }).Request();

                            if ((databitJArray != null) && (databitJArray.Count > 0))
                            {
                                foreach (JToken databit in databitJArray)
                                {
                                    dataBitCell.Items.Add(databit.Value<string>("Name"));
                                }
                            }
                            dataBitCell.Value = port.Value<string>("DataBit");
                            row.Cells.Insert(3, dataBitCell);

                            DataGridViewComboBoxCell checkBitCell = new DataGridViewComboBoxCell();
                            log.Debug("调用配置模块获取串行端口的校验位列表");
                            JArray checkbitJArray = null;
                            this.ServerClient.CreateRequest("/COM/CheckBit/GetCheckBitList", null).Success(checkbitListObject =>
                            {
                                log.Debug("配置模块成功获取串行端口的校验位列表");
                                checkbitJArray = checkbitListObject as JArray;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取串行端口的校验位列表");
                            }).Request();

                            if ((checkbitJArray != null) && (checkbitJArray.Count > 0))
                            {
                                foreach (JToken checkbit in checkbitJArray)
                                {
                                    checkBitCell.Items.Add(checkbit.Value<string>("Name"));
                                }
                            }
                            checkBitCell.Value = port.Value<string>("CheckBit");
                            row.Cells.Insert(4, checkBitCell);

                            DataGridViewComboBoxCell stopBitCell = new DataGridViewComboBoxCell();
                            log.Debug("调用配置模块获取串行端口的停止位列表");
                            JArray stopbitJArray = null;
                            this.ServerClient.CreateRequest("/COM/StopBit/GetStopBitList", null).Success(stopbitListObject =>
                            {
                                log.Debug("配置模块成功获取串行端口的停止位列表");
                                stopbitJArray = stopbitListObject as JArray;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取串行端口的停止位列表");
                            }).Request();

                            if ((stopbitJArray != null) && (stopbitJArray.Count > 0))
                            {
                                foreach (JToken stopbit in stopbitJArray)
                                {
                                    stopBitCell.Items.Add(stopbit.Value<string>("Name"));
                                }
                            }
                            stopBitCell.Value = port.Value<string>("StopBit");
                            row.Cells.Insert(5, stopBitCell);
                        }

                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = port.Value<string>("Description");
                        row.Cells.Insert(6, descriptionCell);

                        // With redundancy on, only even order numbers stay visible; hidden rows
                        // are still in Rows, so they are validated and saved along with the rest.
                        if (isRedund)
                        {
                            int orderNumber = port.Value<int>("OrderNumber");
                            // Integer division drops the remainder, so the test is true only for
                            // odd numbers: for 5, (5 / 2) * 2 is 4, which differs from 5, so the
                            // row is hidden; for 4 it is 4 again and the row stays visible.
                            if (((orderNumber / 2) * 2) != orderNumber)
                            {
                                row.Visible = false;
                            }
                        }

                        dataGridView.Rows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Reached from FormClosing; it only releases the references, so nothing that still needs
        /// the server or translations may run after it.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// Returns false as soon as a row fails, and the partly filled array is then ignored by the
        /// caller. An empty grid returns true with param left null, which saveBtn_Click treats as
        /// nothing to send.
        /// </summary>
        private bool CheckPortList(out JArray param)
        {
            param = null;

            bool ret = true;
            if (dataGridView.Rows.Count > 0)
            {
                param = new JArray();
                // Every row is checked, hidden redundant rows included.
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    JToken port = CheckPort(row);
                    if (port != null)
                    {
                        param.Add(port);
                    }
                    else
                    {
                        ret = false;
                        // CheckPort has already shown its warning, so stopping here gives the user
                        // one message box per save.
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Validates one row and returns its port token with the edited values filled in, or null
        /// after showing a warning.
        /// </summary>
        private JToken CheckPort(DataGridViewRow param)
        {
            log.Debug("检查用户的输入是否正确...");

            // All messages are translated on each call, that is once per row checked.
            string caption = this.LanguageHelper.Translate("${P700.MessageType.Warning}");
            string nullBaudrate = this.LanguageHelper.Translate("${P700.GUI.COM.BaudRateNULL}");
            string nullCheck = this.LanguageHelper.Translate("${P700.GUI.COM.CheckBitNULL}");
            string nullData = this.LanguageHelper.Translate("${P700.GUI.COM.DataBitNULL}");
            string nullStop = this.LanguageHelper.Translate("${P700.GUI.COM.StopBitNULL}");

            // This is the row's own Tag token, so successful checks change it in place; rows
            // checked before a failing row keep their updated values even though nothing is sent.
            JToken ret = param.Tag as JToken;
            string portTypeName = ret.Value<string>("PortTypeName");
            string tip = null;
            bool result = true;

            string baudrate = null;
            string databit = null;
            string checkbit = null;
            string stopbit = null;
            string description = null;

            bool isRedund = false;
            JToken parentToken = this.Tag as JToken;
            if (parentToken != null)
            {
                isRedund = parentToken.Value<bool>("Redundance");
            }

            // 获取波特率
            DataGridViewComboBoxCell baudrateRowCell = param.Cells[2] as DataGridViewComboBoxCell;
            if (baudrateRowCell != null)
            {
                // A combo box value that is not a string counts as missing here, just like an
                // empty one.
                baudrate = baudrateRowCell.Value as string;
            }

            // CAN rows hold text cells at indexes 3 to 5, so they are not read at all.
            if (portTypeName != "CAN")
            {
                // 获取数据位
                DataGridViewComboBoxCell databitRowCell = param.Cells[3] as DataGridViewComboBoxCell;
                if (databitRowCell != null)
                {
                    databit = databitRowCell.Value as string;
                }

                // 获取校验位
                DataGridViewComboBoxCell checkbitRowCell = param.Cells[4] as DataGridViewComboBoxCell;
                if (checkbitRowCell != null)
                {
                    checkbit = checkbitRowCell.Value as string;
                }

                // 获取停止位
                DataGridViewComboBoxCell stopbitRowCell = param.Cells[5] as DataGridViewComboBoxCell;
                if (stopbitRowCell != null)
                {
                    stopbit = stopbitRowCell.Value as string;
                }
            }

            // 获取备注
            DataGridViewTextBoxCell descriptionRowCell = param.Cells[6] as DataGridViewTextBoxCell;
            if (descriptionRowCell != null)
            {
                description = descriptionRowCell.Value as string;
            }

            // Only the first missing value is reported, checked in this order: baud rate, check
            // bit, data bit, stop bit. A missing baud rate on a non-CAN row stops every later
            // check.
            if (baudrate == null)
            {
                tip = nullBaudrate;
                result = false;
            }

            if (portTypeName != "CAN")
            {
                if (result)
                {
                    if (checkbit == null)
                    {
                        tip = nullCheck;
                        result = false;
                    }
                }

                if (result)
                {
                    if (databit == null)
                    {
                        tip = nullData;
                        result = false;
                    }
                }

                if (result)
                {
                    if (stopbit == null)
                    {
                        tip = nullStop;
                        result = false;
                    }
                }
            }

            if (result)
            {
                // Description is copied even when null; it is never required.
                ret["BaudRate"] = baudrate;

                if (portTypeName != "CAN")
                {
                    ret["CheckBit"] = checkbit;
                    ret["DataBit"] = databit;
                    ret["StopBit"] = stopbit;
                }

                ret["Description"] = description;
            }

            log.Debug("检查完成");

            // Only a failed check sets tip, so a valid row shows no message.
            if ((tip != null) && tip.Length > 0)
            {
                MessageBox.Show(tip, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Callers treat null as a failed row.
            return result ? ret : null;
        }

        #endregion

        private void COMPortPageForm_Load(object sender, EventArgs e)
        {
            // The grid is filled when the form loads, so Tag must already hold the location token.
            RenderUI();
        }

        private void COMPortPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers every way the form closes, including the Close call after a successful save.
            CloseUI();
        }

        // 增加显示行号(默认不增加行号)
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the row number into the row header; rows following a hidden row get a number
            // that counts only the visible rows.
            DataGridView dgv = sender as DataGridView;
            // By default the number is the one-based index: index 0 shows "1".
            string RowsCount = (e.RowIndex + 1).ToString();
            // Index 0 and 1 keep the plain number; from index 2 on, a hidden previous row switches
            // to the halved count.
            if (e.RowIndex > 1)
            {
                DataGridViewRow row = this.dataGridView.Rows[e.RowIndex - 1];
                if (!row.Visible)
                {
                    // When every second row is hidden, index 2 gives (3 / 2) + 1 = 2 and index 4
                    // gives (5 / 2) + 1 = 3, so the visible rows read 1, 2, 3.
                    RowsCount = (((e.RowIndex + 1) / 2) + 1).ToString();
                }
            }

            StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            // The text is centered in a box as wide as the row header and as tall as the row.
            Rectangle rRet = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(RowsCount, this.Font, SystemBrushes.ControlText, rRet, sf);
        }

        /// <summary>
        /// Sends all rows in one request, only after every row passed CheckPort.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            JArray ret = null;
            // An empty grid passes the check with a null array, so the null and count tests keep
            // it from sending anything.
            if (CheckPortList(out ret) &&
               (ret != null) && (ret.Count > 0))
            {
                this.Cursor = Cursors.WaitCursor;

                log.Debug("调用业务模块修改串行端口列表");
                this.ServerClient.CreateRequest("/Business/COMPort/UpdateCOMList", ret).Success(_ =>
                {
                    log.Debug("业务模块成功修改串行端口列表");
                    // On success the form closes, which runs CloseUI through FormClosing.
                    this.Close();
                    this.Cursor = Cursors.Default;
                }).Error(ex =>
                {
                    // On failure the error is only logged; the form stays open with the user's
                    // edits, and the cursor is restored.
                    log.Error(ex, "业务模块未能成功修改串行端口列表");
                    this.Cursor = Cursors.Default;
                }).Request();
            }
        }
    }
}

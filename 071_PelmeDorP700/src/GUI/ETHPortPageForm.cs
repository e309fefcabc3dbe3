/*
 * Edits the Ethernet ports of the device whose JToken is in Tag. The port list is fetched by the
 * device Id and shown one row per port: name, IP address, a radio selection and a description.
 * Each row keeps its port JToken in Tag. Saving validates the IP addresses, copies the edited
 * cells back into those JTokens and sends them all in one update request, closing the form on
 * success. The row headers are painted with 1-based row numbers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using NLog;
using PelmeDor.Common;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 以太网端口对话框
    /// </summary>
    [AppUI(Name = "ETHPortPageForm", Type = typeof(ETHPortPageForm))]
    public partial class ETHPortPageForm : Form, IAppUI
    {

        /// <summary>
        /// Used for the port-list fetch when rendering and the update request when saving.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Translates the IP error text and the message box caption on save.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        public ETHPortPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ETHPortPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Rows are cleared first, so calling this again replaces the grid rather than adding
        /// duplicates.
        /// </summary>
        public void RenderUI()
        {
            JToken token=this.Tag as JToken;
            //清空列表
            this.dataGridView.Rows.Clear();
            //把参数传递进来
            if (token != null)
            {
                string Id = token.Value<string>("Id");
                #region 调用数据库模块获取网络端口列表
                log.Debug("调用数据库模块获取网络端口列表");
                JArray portJArray = null;
                // portJArray is read right after Request() returns. A failed fetch only logs,
                // which leaves the grid empty.
                ServerClient.CreateRequest("/ETHPort/GetPortList", Id)
                        .Success((object portListObject) =>
                        {
                            log.Debug("数据库模块成功获取网络端口列表");
                            portJArray = portListObject as JArray;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取网络端口列表");
                        })
                        .Request();
                #endregion
                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (var item in portJArray)
                    {
                        DataGridViewRow dgvr = new DataGridViewRow();
                        // The row keeps the server's JToken so saving can change it in place and
                        // send it back.
                        dgvr.Tag = item;

                        DataGridViewTextBoxCell name = new DataGridViewTextBoxCell();
                        name.Value = item.Value<string>("Name");
                        // Cells are inserted at indexes 0 to 3 to match the grid's columns (name,
                        // IP address, selection, description); saving reads them back by the same
                        // indexes.
                        dgvr.Cells.Insert(0, name);

                        DataGridViewIPAddressBoxCell iPAddress = new DataGridViewIPAddressBoxCell();
                       iPAddress.Value= item.Value<string>("IPAddress");
                       
                        dgvr.Cells.Insert(1, iPAddress);

                        DataGridViewRadioButtonCell btmsI = new DataGridViewRadioButtonCell();
                        btmsI.Checked = item.Value<bool>("IsChecked");
                        dgvr.Cells.Insert(2, btmsI);

                        DataGridViewTextBoxCell des = new DataGridViewTextBoxCell();
                        des.Value = item.Value<string>("Description");
                        dgvr.Cells.Insert(3, des);

                        this.dataGridView.Rows.Add(dgvr);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the form closes, including after a successful save, and drops both injected
        /// references.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        private void ETHPortPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // An empty grid does nothing, and no request is sent.
            if (this.dataGridView.Rows.Count > 0)
            {
                JArray jArray = new JArray();

                #region 验证ip格式
                string errorInfo = LanguageHelper.Translate("${P700.GUI.ETH.IPAddressError}");
                string msgType = LanguageHelper.Translate("${P700.MessageType.Error}");
                string checkIPResult = null;
                // Rows without a JToken Tag are skipped. The loop stops at the first row with a
                // non-empty address that Util.CheckIPAddress rejects, and nothing is sent. An
                // empty address is accepted and saved as is.
                foreach (DataGridViewRow item in this.dataGridView.Rows)
                {
                    JToken itemTag = item.Tag as JToken;
                    if (itemTag != null)
                    {
                        DataGridViewIPAddressBoxCell IPaddressCell = item.Cells[1] as DataGridViewIPAddressBoxCell;
                        string IPAddress = IPaddressCell.Value as string;
                        if (!string.IsNullOrEmpty(IPAddress) && !Util.CheckIPAddress(IPAddress))
                        {
                            //首先进行页面的效果验证
                            checkIPResult = string.Format(errorInfo, IPAddress);
                            break;
                        }

                        // The checked address is written into the row's JToken before the other
                        // columns, so each sent item carries the edited values.
                        itemTag["IPAddress"] = IPAddress;

                        DataGridViewRadioButtonCell isCheckedCell = item.Cells[2] as DataGridViewRadioButtonCell;
                        if(isCheckedCell != null)
                        {
                            itemTag["IsChecked"] = isCheckedCell.Checked;
                        }

                        DataGridViewTextBoxCell desCell = item.Cells[3] as DataGridViewTextBoxCell;
                        if (desCell != null)
                        {
                            string des = desCell.Value as string;
                            itemTag["Description"] = des;
                        }

                        jArray.Add(itemTag);
                    }
                    
                }
                #endregion
                // The update goes out only when every address passed and at least one row had a
                // JToken.
                if (string.IsNullOrEmpty(checkIPResult))
                {
                        if (jArray.Count > 0)
                        {
                        #region 调用业务模块修改网络端口列表
                        log.Debug("调用业务模块修改网络端口列表");
                        ServerClient.CreateRequest("/Business/ETHPort/UpdateETHList", jArray)
                                .Success((object _) =>
                                {
                                    log.Debug("业务模块成功修改网络端口列表");

                                    // Closing fires FormClosing, which calls CloseUI.
                                    this.Close();

                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功修改网络端口列表");
                                    // The cursor is reset to the default so the form is usable
                                    // again after a failed update.
                                    this.Cursor = Cursors.Default;
                                })
                                .Request();
                        #endregion

                    }
                }
                else
                {
                    MessageBox.Show(this, checkIPResult, msgType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Draws the row number in the row header, centred both ways. The rectangle starts at the
        /// row's left edge and is as wide as the header column. Row index 0 is painted as 1.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            //这里要比序号大一，所以要加一
            string rowIndex = (e.RowIndex + 1).ToString();
            //左右和上下居中
            StringFormat stringFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, headerBounds, stringFormat);
        }
    }

}

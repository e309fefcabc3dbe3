/*
 * Shows Ethernet protocol entries as name and IP address rows and gathers the edited addresses
 * back as JSON. The constructor fills four fixed rows, and RenderUI replaces them with one row per
 * element of the JArray in Tag, storing each element in its row's Tag. CheckETHList validates each
 * non-empty address with Util.CheckIPAddress and writes it into that row's element, showing an
 * error through GUIStack for the first bad address. Redundancy must be set before RenderUI,
 * because it decides which rows are visible.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Drawing;
using System.Windows.Forms;
using PelmeDor.Common;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.GUI.CI710
{
    public partial class ETHProtocolConfigPanel : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// When false, RenderUI hides rows whose OrderNumber is 2 or more.
        /// </summary>
        public bool Redundancy = false;

        // 资源属性
        [AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Peek supplies the owner window for the error message box in CheckETHList.
        /// </summary>
        [AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IAppUI

        /// <summary>
        /// A Tag that is not a non-empty JArray leaves the grid empty, the constructor's rows
        /// included.
        /// </summary>
        public void RenderUI()
        {
            // 清空
            dataGridView.Rows.Clear();

            // 检查数据
            JArray list = this.Tag as JArray;
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // 创建行
                    DataGridViewRow row = new DataGridViewRow();
                    // CheckETHList writes the edited address back into this element.
                    row.Tag = item;

                    const int colIndex_1 = 0;
                    const int colIndex_2 = 1;

                    // Name
                    DataGridViewTextBoxCell cell_1 = new DataGridViewTextBoxCell
                    {
                        Value = item.Value<string>("Name")
                    };
                    row.Cells.Insert(colIndex_1, cell_1);

                    // IPAddress
                    DataGridViewIPAddressBoxCell cell_2 = new DataGridViewIPAddressBoxCell
                    {
                        Value = item.Value<string>("IPAddress")
                    };
                    row.Cells.Insert(colIndex_2, cell_2);

                    // With Redundancy false and orders 0 to 3, rows 0 and 1 stay visible and rows
                    // 2 and 3 are hidden; hidden rows are still walked and returned by
                    // CheckETHList.
                    if (!Redundancy)
                    {
                        var order = item.Value<int>("OrderNumber");
                        if (order >= 2)
                        {
                            row.Visible = false;
                        }
                    }

                    // 添加
                    dataGridView.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// CheckETHList uses both resources, so checks must run before this.
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;

			GUIStack = null;
        }

        #endregion

        #region Panel

        /// <summary>
        /// 创建界面
        /// </summary>
        public ETHProtocolConfigPanel()
        {
            // 初始化控件
            InitializeComponent();

            // 创建行
            for (int i = 0; i < 4; i++)
            {
                // 创建行
                DataGridViewRow row = new DataGridViewRow();

                const int colIndex_1 = 0;
                const int colIndex_2 = 1;

                // Name
                DataGridViewTextBoxCell cell_1 = new DataGridViewTextBoxCell
                {
                    Value = "ETH(" + i.ToString() + ")"
                };
                row.Cells.Insert(colIndex_1, cell_1);

                // IPAddress
                DataGridViewIPAddressBoxCell cell_2 = new DataGridViewIPAddressBoxCell
                {
                    Value = "192.168.0." + i.ToString()
                };
                row.Cells.Insert(colIndex_2, cell_2);

                // 添加
                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// 检查 ETH端口列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CheckETHList(out JArray param)
        {
            // param is set only when no address failed; an empty grid returns true with param
            // null.
            param = null;

            // 预定义 提示
            string cueStr_1 = null;
            // The translated text is used as a format pattern, filled with the bad address.
            string cueStr_2 = LanguageHelper.Translate("${P700.GUI.ETH.IPAddressError}");

            string messageType = LanguageHelper.Translate("${P700.MessageType.Error}");

            if (this.dataGridView.Rows.Count > 0)
            {
                JArray list = new JArray();
                foreach (DataGridViewRow row in this.dataGridView.Rows)
                {
                    JToken token = row.Tag as JToken;

                    // IPAddress
                    DataGridViewIPAddressBoxCell cell_2 = row.Cells[1] as DataGridViewIPAddressBoxCell;
                    if (cell_2 != null)
                    {
                        var ipAddress = cell_2.Value as string;
                        // An empty address skips validation and is written into the element as it
                        // is.
                        if (!string.IsNullOrEmpty(ipAddress))
                        {
                            if (!Util.CheckIPAddress(ipAddress))
                            {
                                cueStr_1 = string.Format(cueStr_2, ipAddress);

                                // The first invalid address stops the loop; a non-null cueStr_1
                                // keeps param null and shows the message below.
                                break;
                            }
                        }

                        token["IPAddress"] = ipAddress;
                    }

                    // A row whose second cell is not an IP address cell is added with its element
                    // unchanged.
                    list.Add(token);
                }

                if (cueStr_1 == null)
                {
                    param = list;
                }
            }

            // 提示
            if (!string.IsNullOrEmpty(cueStr_1))
            {
                // 提示
                MessageBox.Show(GUIStack.Peek(), cueStr_1, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Addresses from rows before the bad one have already been written into their
                // elements, even though false is returned.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 行号标记
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws a 1-based row number centred in the row header, so row index 0 shows "1"; the
            // rectangle is as wide as the header.
            var grid = sender as DataGridView;

            // 行号
            var number = (e.RowIndex + 1).ToString();

            // 行号绘制样式
            var style = new StringFormat() 
            { 
                Alignment = StringAlignment.Center, 
                LineAlignment = StringAlignment.Center 
            };

            // 绘制范围
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);

            // 绘制行号
            e.Graphics.DrawString(number, this.Font, SystemBrushes.ControlText, headerBounds, style);
        }

        #endregion
    }
}

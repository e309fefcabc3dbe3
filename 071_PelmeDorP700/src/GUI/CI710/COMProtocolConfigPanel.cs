/*
 * Shows serial-port protocol settings in a three-column grid (name, port type, timeout) and
 * gathers the edited timeouts back as JSON. The constructor fills two fixed rows, and RenderUI
 * replaces them with one row per element of the JArray held in Tag, keeping each element in its
 * row's Tag. CheckCOMList walks the rows in order, and CheckCOM writes each non-empty timeout into
 * that row's JSON element. LanguageHelper and GUIStack are injected resources used for error
 * messages, and CloseUI releases them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Drawing;
using System.Windows.Forms;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.GUI.CI710
{
    public partial class COMProtocolConfigPanel : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        // 资源属性
        [AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Peek supplies the owner window for the error message box shown by CheckCOM.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IAppUI

        /// <summary>
        /// Rebuilds the grid from Tag; if Tag is not a JArray or is empty, the grid is left with no
        /// rows at all, the constructor's fixed rows included.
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
                    // Keeping the JSON element on the row is what lets CheckCOM write the edited
                    // timeout back into it.
                    row.Tag = item;

                    const int colIndex_1 = 0;
                    const int colIndex_2 = 1;
                    const int colIndex_3 = 2;

                    // Name
                    string name = item.Value<string>("Name");
                    // A missing or empty Name is built from OrderNumber and PortTypeName:
                    // OrderNumber 3 with PortTypeName "RS485" gives "COM3(RS485)".
                    if (string.IsNullOrEmpty(name))
                    {
                        var portTypeName = item.Value<string>("PortTypeName");
                        var orderNumber = item.Value<int>("OrderNumber");
                        name = "COM" + orderNumber.ToString() + "(" + portTypeName + ")";
                    }

                    DataGridViewTextBoxCell cell_1 = new DataGridViewTextBoxCell
                    {
                        Value = name
                    };
                    // Cells go into an empty row in insert order, so indexes 0, 1 and 2 must
                    // follow the column order set in InitializeComponent.
                    row.Cells.Insert(colIndex_1, cell_1);

                    // PortType
                    DataGridViewTextBoxCell cell_2 = new DataGridViewTextBoxCell
                    {
                        Value = item.Value<string>("PortTypeName")
                    };
                    row.Cells.Insert(colIndex_2, cell_2);

                    // Timeout
                    DataGridViewTextBoxCell cell_3 = new DataGridViewTextBoxCell
                    {
                        Value = item.Value<string>("Timeout")
                    };
                    // The timeout is kept as a string here and CheckCOM reads it back as a string.
                    row.Cells.Insert(colIndex_3, cell_3);

                    // 添加
                    dataGridView.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// CheckCOM needs both resources, so any check must run before the panel is closed.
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
        public COMProtocolConfigPanel()
        {
            // 初始化控件
            InitializeComponent();

            // 固定的
            for (int i = 0; i < 2; i++)
            {
                // 创建行
                DataGridViewRow row = new DataGridViewRow();

                const int colIndex_1 = 0;// 名称
                const int colIndex_2 = 1;// 端口类型
                const int colIndex_3 = 2;// 超时时间

                // 名称
                DataGridViewTextBoxCell cell_1 = new DataGridViewTextBoxCell
                {
                    Value = "COM" + i.ToString() + "(RE485)"
                };
                // For i = 0 and 1 this gives COM0(RE485) and COM1(RE485) with timeouts 200 and
                // 201; these rows get no Tag, so CheckCOM returns null for them.
                row.Cells.Insert(colIndex_1, cell_1);

                // 端口类型
                DataGridViewTextBoxCell cell_2 = new DataGridViewTextBoxCell
                {
                    Value = "COM"
                };
                row.Cells.Insert(colIndex_2, cell_2);

                // 超时时间
                DataGridViewTextBoxCell cell_3 = new DataGridViewTextBoxCell
                {
                    Value = (200 + i).ToString()
                };
                row.Cells.Insert(colIndex_3, cell_3);

                // 添加
                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// 检查 COM端口列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CheckCOMList(out JArray param)
        {
            // param is set only when every row passes; after a failing row it stays null.
            param = null;

            bool flag = true;

            // An empty grid skips the loop and returns true with param still null, so callers must
            // handle a null list on success.
            if (this.dataGridView.Rows.Count > 0)
            {
                JArray list = new JArray();
                foreach (DataGridViewRow row in this.dataGridView.Rows)
                {
                    var iParam = CheckCOM(row);
                    if (iParam != null)
                    {
                        list.Add(iParam);
                    }
                    else
                    {
                        flag = false;

                        // The loop stops at the first failing row, so later rows are not checked
                        // and none of their timeouts are written.
                        break;
                    }
                }

                if (flag)
                {
                    param = list;
                }
            }

            return flag;
        }

        /// <summary>
        /// 检查 COM端口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private JToken CheckCOM(DataGridViewRow param)
        {
            // Index 2 is the timeout column, matching the order used in RenderUI.
            const int colIndex_3 = 2;

            // Both texts are translated on every call, before the row is looked at.
            string cueStr_1 = LanguageHelper.Translate("${P700.GUI.Slave.CI710.COM.TimeoutNULL}");

            string messageType = LanguageHelper.Translate("${P700.MessageType.Error}");

            JToken token = null;

            // 超时时间
            DataGridViewTextBoxCell cell_3 = param.Cells[colIndex_3] as DataGridViewTextBoxCell;
            if (cell_3 == null)
            {
                // A third cell of another type fails the row without any message.
                return null;
            }

            var timeout = cell_3.Value as string;
            if (string.IsNullOrEmpty(timeout))
            {
                // An empty timeout is the only failure that shows a message; the owner window is
                // the top of GUIStack.
                MessageBox.Show(GUIStack.Peek(), cueStr_1, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }
            else
            {

                // 赋值
                token = param.Tag as JToken;
                // A row without a JSON Tag fails without a message.
                if (token == null)
                {
                    return null;
                }

                // This writes into the same JSON element the row was rendered from, so the new
                // timeout is also seen through the JArray in the panel's Tag.
                token["Timeout"] = timeout;
            }

            return token;
        }

        /// <summary>
        /// 行号标记
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws a 1-based row number centred in the row header, so row index 0 shows "1"; the
            // rectangle starts at the row's left edge and is as wide as the header.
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

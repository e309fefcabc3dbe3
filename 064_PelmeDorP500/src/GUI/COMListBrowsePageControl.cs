/*
 * Fills a read-only grid with the enabled serial ports that belong to the parent item whose JToken
 * sits in the control's Tag, one row per port. RenderUI asks the server client for the port list,
 * then does one brand lookup per port so that the Brand column shows a name instead of the stored
 * value. Each row keeps its port JToken in its Tag. The double-click handler reads the Id from it,
 * opens the edit dialog, fetches that port again and rewrites cells 2 to 9 in place, so the cell
 * order here must match that handler. CloseUI clears the injected services.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "COMListBrowsePageControl", Type = typeof(PelmeDor.P500.GUI.COMListBrowsePageControl))]
    public partial class COMListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// RenderUI and the double-click handler use these fields with no null checks, so they must
        /// be set before either runs. CloseUI sets all three back to null.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 图形界面用户界面栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 屏蔽事件标识位，防止事件重入
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// AddRange in InitializeComponent fixes the column order from Name to Description.
        /// RenderUI and the double-click handler both address cells by that index, not by column
        /// name.
        /// </summary>
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn PortTypeColumn;
        private DataGridViewTextBoxColumn BaudRateColumn;
        private DataGridViewTextBoxColumn CheckBitColumn;
        private DataGridViewTextBoxColumn DataBitColumn;
        private DataGridViewTextBoxColumn StopBitColumn;
        private DataGridViewTextBoxColumn BrandColumn;
        private DataGridViewTextBoxColumn DeviceTypeColumn;
        private DataGridViewTextBoxColumn MasterIdColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // The grid is cleared before the Tag check, so a Tag that is not a JToken leaves an
            // empty grid instead of rows from an earlier render.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            if (Tag is JToken pLCJToken)
            {
                // 获取父项ID值
                string parentId = pLCJToken.Value<string>("Id");

                // 从数据库获取串行端口列表
                log.Debug("调用数据库模块获取串行端口列表");
                JArray portJArray = null;
                JToken payloadJToken = new JObject();
                // The payload asks only for ports of this parent with Enable set to true, so
                // disabled ports never show up in the grid.
                payloadJToken["ParentId"] = parentId;
                payloadJToken["Enable"] = true;
                ServerClient.CreateRequest("/COM/GetPortListByEnable", payloadJToken)
                  .Success(
                        (portListObject) =>
                        {
                            log.Debug("数据库模块成功获取串行端口列表");
                            portJArray = portListObject as JArray;
                        }
                    )
                    .Error(
                        (ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取串行端口列表");
                        }
                    )
                    .Request();

                // portJArray is read right after Request returns, so rows appear only if Success
                // ran before then. An error, a result that is not a JArray, or an empty array all
                // leave the grid empty.
                if (portJArray != null && portJArray.Count > 0)
                {

                    foreach (JToken portJToken in portJArray)
                    {
                        // With Newtonsoft, Value<string> on a missing key gives null, and that
                        // shows as an empty cell.
                        string portName = portJToken.Value<string>("Name");
                        string portTypeName = portJToken.Value<string>("PortTypeName");
                        string baudRateName = portJToken.Value<string>("BaudRate");
                        string checkBitName = portJToken.Value<string>("CheckBit");
                        string dataBitName = portJToken.Value<string>("DataBit");
                        string stopBitName = portJToken.Value<string>("StopBit");
                        string brandValue = portJToken.Value<string>("Brand");
                        string deviceTypeName = portJToken.Value<string>("DeviceType");
                        string masterIdNmae = portJToken.Value<string>("MasterId");
                        string description = portJToken.Value<string>("Description");

                        // The raw brand value is the fallback, so a failed lookup or a null result
                        // still leaves something in the Brand column.
                        string brandName = brandValue;

                        // 通过配置模块获取品牌名称
                        log.Debug("调用配置模块获取PLC设备品牌");
                        JToken brandJToken = null;
                        // Each port costs its own lookup, so a list of N ports takes N+1 server
                        // requests per render. For example, 5 ports take 6 requests.
                        ServerClient.CreateRequest("/Config/P500PLC/GetBrandByValue", brandValue)
                            .Success(
                                (brandObject) =>
                                {
                                    log.Debug("配置模块成功获取PLC设备品牌");
                                    brandJToken = brandObject as JToken;
                                }
                            )
                            .Error(
                                (ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取PLC设备品牌");
                                }
                            )
                            .Request();
                        // A successful lookup whose token has no Name key sets brandName to null,
                        // and the cell then shows empty rather than the raw value.
                        if (brandJToken != null)
                        {
                            brandName = brandJToken.Value<string>("Name");
                        }

                        // 构造行数据
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        // The Tag holds the whole port JToken. The double-click handler takes its
                        // Id from here, hands the token to the edit dialog, and then replaces it
                        // with the token it fetched again.
                        dataGridViewRow.Tag = portJToken;
                        // 名称
                        DataGridViewTextBoxCell dataGridViewTextBoxCell1 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell1.Value = portName;
                        // Insert indices 0 to 9 must follow the grid's column order. The
                        // double-click handler overwrites cells 2 to 9 by these same positions, so
                        // moving a column means changing both places.
                        dataGridViewRow.Cells.Insert(0, dataGridViewTextBoxCell1);
                        // 端口类型
                        DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell2.Value = portTypeName;
                        dataGridViewRow.Cells.Insert(1, dataGridViewTextBoxCell2);
                        // 波特率
                        DataGridViewTextBoxCell dataGridViewTextBoxCell3 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell3.Value = baudRateName;
                        dataGridViewRow.Cells.Insert(2, dataGridViewTextBoxCell3);
                        // 校验位
                        DataGridViewTextBoxCell dataGridViewTextBoxCell4 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell4.Value = checkBitName;
                        dataGridViewRow.Cells.Insert(3, dataGridViewTextBoxCell4);
                        // 数据位
                        DataGridViewTextBoxCell dataGridViewTextBoxCell5 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell5.Value = dataBitName;
                        dataGridViewRow.Cells.Insert(4, dataGridViewTextBoxCell5);
                        // 停止位
                        DataGridViewTextBoxCell dataGridViewTextBoxCell6 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell6.Value = stopBitName;
                        dataGridViewRow.Cells.Insert(5, dataGridViewTextBoxCell6);
                        // 品牌
                        DataGridViewTextBoxCell dataGridViewTextBoxCell7 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell7.Value = brandName;
                        dataGridViewRow.Cells.Insert(6, dataGridViewTextBoxCell7);
                        // 设备型号
                        DataGridViewTextBoxCell dataGridViewTextBoxCell8 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell8.Value = deviceTypeName;
                        dataGridViewRow.Cells.Insert(7, dataGridViewTextBoxCell8);
                        // 主站ID
                        DataGridViewTextBoxCell dataGridViewTextBoxCell9 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell9.Value = masterIdNmae;
                        dataGridViewRow.Cells.Insert(8, dataGridViewTextBoxCell9);
                        // 备注
                        DataGridViewTextBoxCell dataGridViewTextBoxCell10 = new DataGridViewTextBoxCell();
                        dataGridViewTextBoxCell10.Value = description;
                        dataGridViewRow.Cells.Insert(9, dataGridViewTextBoxCell10);
                        // The row is added only after all ten cells are filled, so the grid never
                        // shows a partly built row.
                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
            // This call pairs with the SuspendLayout at the top and runs on every path, including
            // the empty ones.
            dataGridView.ResumeLayout(true);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // After this, a RenderUI call with a JToken Tag would dereference a null ServerClient,
            // so the control must not be rendered again once it is closed.
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }
    }
}

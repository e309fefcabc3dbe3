/*
 * Lists the PROFINET variables of one interface submodule in a grid where, by the designer
 * settings, only the OPC checkbox column can be edited. Initialization must run before RenderUI,
 * because it supplies the translated read-only and write-only labels. RenderUI takes the submodule
 * Id from Tag, fetches the variable list and adds one row per variable. Each row keeps a deep copy
 * of the variable's JSON in its Tag. Check walks the rows back and pairs each stored Id with the
 * current checkbox state. The row-paint handler draws 1-based row numbers in the row header.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET 变量编辑页面
    /// </summary>
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariableEditPageControl", Type = typeof(ProfiNetVariableEditPageControl))]
    public partial class ProfiNetVariableEditPageControl : UserControl, IAppUI, IAppInitializable
    {
        /// <summary>
        /// 日志组件
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// PROFINET 变量只读类型文本
        /// </summary>
        private String ReadOnlyText;

        /// <summary>
        /// PROFINET 变量只写类型文本
        /// </summary>
        private String WriteOnlyText;

        /// <summary>
        /// IAppInitializable
        /// </summary>
        public void Initialization()
        {
            // 文本
            ReadOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.ReadOnly}");
            // These texts fill the IO type column. If Initialization has not run, those cells show
            // nothing.
            WriteOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.WriteOnly}");
        }

        /// <summary>
        /// IAppUIRender
        /// </summary>
        public void RenderUI()
        {
            // DataGridView
            dataGridView.SuspendLayout();
            // Rows are cleared first, so a missing Tag or a failed fetch leaves an empty grid
            // rather than rows from an earlier render.
            dataGridView.Rows.Clear();

            // 输入参数
            JToken interfaceSubJToken = Tag as JToken;
            // Without a JToken in Tag the grid simply stays empty.
            if (interfaceSubJToken == null) goto End;

            // Only the Id is sent; the request returns the whole variable list for that submodule.
            String interfaceSubId = interfaceSubJToken.Value<String>("Id");

            // 调用数据库模块获取PROFINET变量列表
            log.Debug("调用数据库模块获取PROFINET变量列表");
            // Set by the success callback and read right after Request(), so it stays null on
            // error or when the result is not a JArray.
            JArray variableJArray = null;
            ServerClient.CreateRequest("/ProfiNet/GetVariableList", interfaceSubId)
                        .Success((object variableListObject) => {
                            // 接口子模块存在
                            log.Debug("数据库模块成功获取PROFINET变量列表");
                            variableJArray = variableListObject as JArray;
                        })
                        .Error((Exception ex) => {
                            // 产生异常
                            log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
                        }).Request();
            // A null list ends rendering with an empty grid, and layout is still resumed.
            if (variableJArray == null) goto End;
            if (variableJArray.Count < 1) goto End;

            // 更新 DataGridView
            foreach (JToken variableJToken in variableJArray)
            {
                // 获取J.变量参数
                String name = variableJToken.Value<String>("Name");
                String dataType = variableJToken.Value<String>("DataType");
                String ioType = variableJToken.Value<String>("IOType");
                Boolean opc = variableJToken.Value<Boolean>("OPC");
                String description = variableJToken.Value<String>("Description");

                // 解析变量读写类型
                String ioTypeText = null;
                // Input maps to the read-only label and Output to the write-only label.
                if (ioType == ProfiNetVariableIOTypeEnum.Input)
                {
                    // 只读
                    ioTypeText = ReadOnlyText;
                }
                else if (ioType == ProfiNetVariableIOTypeEnum.Output)
                {
                    // 只写
                    ioTypeText = WriteOnlyText;
                }
                else
                {
                    // 未知类型
                    log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                    // Variables with any other IO type get no row, so Check never returns them.
                    continue;
                }

                // 新增 DataGridView 单元格
                DataGridViewRow dataGridViewRow = new DataGridViewRow();
                // The deep copy gives the row its own JSON, separate from the fetched array. Check
                // later reads the Id from it.
                dataGridViewRow.Tag = variableJToken.DeepClone();

                // DataGridView 名称列
                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = name;
                // Cells go in at indexes 0 to 4 to match the designer's column order: name, data
                // type, IO type, OPC, description. Check reads index 3 as the OPC checkbox, so the
                // two must stay in step.
                dataGridViewRow.Cells.Insert(0, nameCell);

                // DataGridView 数据类型列
                DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                dataTypeCell.Value = dataType;
                dataGridViewRow.Cells.Insert(1, dataTypeCell);

                // DataGridView 读写类型列
                DataGridViewTextBoxCell ioTypeCell = new DataGridViewTextBoxCell();
                ioTypeCell.Value = ioTypeText;
                dataGridViewRow.Cells.Insert(2, ioTypeCell);

                // DataGridView OPC列
                DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                opcCell.Value = opc;
                dataGridViewRow.Cells.Insert(3, opcCell);

                // DataGridView 描述列
                DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                descriptionCell.Value = description;
                dataGridViewRow.Cells.Insert(4, descriptionCell);

                // 新增行
                dataGridView.Rows.Add(dataGridViewRow);
            }

        // Layout is resumed on every path, including the early exits.
        End:
            dataGridView.ResumeLayout(true);

        }

        /// <summary>
        /// IAppUICloser
        /// </summary>
        public void CloseUI()
        {
            // Only the service references are dropped; the grid rows stay as they are.
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ProfiNetVariableEditPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查输入，如果有效则输出数据
        /// </summary>
        /// <returns></returns>
        public JArray Check()
        {
            // Null is returned both for an empty grid and when every row is skipped.
            JArray variableArray = null;
            if (dataGridView.Rows == null) goto End;
            if (dataGridView.Rows.Count < 1) goto End;

            variableArray = new JArray();
            foreach (DataGridViewRow dataGridViewRow in dataGridView.Rows)
            {
                JToken tagJToken = dataGridViewRow.Tag as JToken;
                if (tagJToken == null) continue;

                String variableId = tagJToken.Value<String>("Id");
                Boolean opc = tagJToken.Value<Boolean>("OPC");
                DataGridViewCheckBoxCell opcCell = dataGridViewRow.Cells[3] as DataGridViewCheckBoxCell;
                // Rows whose fourth cell is not a checkbox are left out of the result.
                if (opcCell == null) continue;
                // The user's current checkbox state, not the OPC value from the server, goes into
                // the result. Cells created by RenderUI all start with a Boolean, so the cast
                // holds for those rows.
                opc = (Boolean)opcCell.Value;

                // 新增J.变量对象
                JObject variableJObject = new JObject();
                // For a row whose Tag has Id "7" and whose box is ticked, this adds
                // {"VariableId":"7","OPC":true}.
                variableJObject["VariableId"] = variableId;
                variableJObject["OPC"] = opc;
                variableArray.Add(variableJObject);
            }

        End:
            if (variableArray != null && variableArray.Count > 0) return variableArray;
            // Callers therefore treat null as "nothing to save", whether the grid was empty or all
            // rows were skipped.
            return null;
        }

        /// <summary>
        /// 在DataGridView.RowPostPaint事件中渲染行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(Object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // DataGridView
            DataGridView dataGridView = sender as DataGridView;

            // 行名称
            String rowName = (e.RowIndex + 1).ToString();

            // 文本格式
            StringFormat format = new StringFormat();
            // Row index 0 is drawn as "1". The text is centered both ways in a rectangle as wide
            // as the row header and as tall as the row.
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // 矩形区域
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);

            // 绘制行标题
            e.Graphics.DrawString(rowName, this.Font, SystemBrushes.ControlText, rectangle, format);
        }
    }
}

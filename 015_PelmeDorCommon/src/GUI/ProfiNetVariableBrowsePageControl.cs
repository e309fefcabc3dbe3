/*
 * Shows the PROFINET variables of one unit in a read-only, five-column grid and opens the variable
 * edit form when a cell is double-clicked. RenderUI takes the unit from Tag as a JToken and sends
 * its "Id" to "/ProfiNet/GetVariableList". Each returned variable with a recognised IOType becomes
 * a row, using the translated texts that Initialization loads. Double-clicking hands the same unit
 * to the edit form, shows it modally and then rebuilds the grid. The ShieldEvent switch is on
 * while rendering or while the dialog is open, and the double-click handler ignores clicks during
 * that time.
 */
#pragma warning disable CS0109

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common;


namespace PelmeDor.Common.GUI
{
    /// <summary>GUI明细表</summary>
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name="ProfiNetVariableBrowsePageControl", Type=typeof(ProfiNetVariableBrowsePageControl))]
    [System.Obsolete]
    public partial class ProfiNetVariableBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        /// <summary>启动日志系统</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only by the double-click handler to obtain the edit form instance, and set to null
        /// in CloseUI.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// RenderUI sends the variable-list request through this client.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Peek() supplies the owner window that the edit dialog is shown over.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>UI事件屏蔽开关</summary>
        private bool ShieldEvent;

        /// <summary>表示只读类型的文字</summary>
        private string ReadOnlyText;

        /// <summary>表示只写类型的文字</summary>
        private string WriteOnlyText;

        /// <summary>表示是的文字</summary>
        private string YesText;

        /// <summary>表示否的文字</summary>
        private string NoText;

        /// <summary>构造函数</summary>
        public ProfiNetVariableBrowsePageControl()
        {
            InitializeComponent();
        }

        //====================================================================================================
        // 【功能扩展】IAppInitializable接口
        //====================================================================================================

        /// <summary>用于AppUI初始化</summary>
        public void Initialization()
        {
            // 加载用语言文字
            this.ReadOnlyText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.ReadOnly}");
            // RenderUI copies these four texts into the IO type and OPC cells, so Initialization
            // needs to run before it; otherwise those cells get null values.
            this.WriteOnlyText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.WriteOnly}");
            // YesText is shown in the OPC column when the variable's OPC flag is true, and NoText
            // when it is false.
            this.YesText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.OPC.True}");
            this.NoText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.OPC.False}");
        }

        //====================================================================================================
        // 【功能扩展】IAppUIRender接口
        //====================================================================================================

        /// <summary>用于UI数据渲染</summary>
        public void RenderUI()
        {
            // 启动UI事件屏蔽开关，阻止响应后续用户动作的响应
            this.ShieldEvent = true;

            // 屏蔽GUI列表布局
            this.dataGridView.SuspendLayout();

            // 清除原有列表行
            this.dataGridView.Rows.Clear();

            // 获取控制单元
            JToken unit = this.Tag as JToken;
            // Without a JToken in Tag, the grid stays empty after the Rows.Clear above. The jump
            // still resumes layout and clears ShieldEvent.
            if (unit == null) { goto LayoutEndTag; }

            // 获取解析单元ID
            string unitId = unit.Value<string>("Id");

            // 服务器请求对应的解析单元下的所有变量
            log.Debug("调用数据库模块获取PROFINET变量列表");
            // This stays null unless the Success callback has run with a JArray reply by the time
            // Request() returns, and the checks below depend on that order.
            JArray variableJArray = null;
            this.ServerClient.CreateRequest("/ProfiNet/GetVariableList", unitId).
                Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET变量列表");
                    variableJArray = variableListObject as JArray;
                }).
                Error((ex) =>
                {
                    // A failed request is only logged, so variableJArray stays null and the grid
                    // is left empty.
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
                }).
                Request();

            if (variableJArray == null) { goto LayoutEndTag; }
            if (variableJArray.Count < 1) { goto LayoutEndTag; }

            // 渲染表格
            foreach (JToken variableJToken in variableJArray)
            {
                string name = variableJToken.Value<string>("Name");
                string dataType = variableJToken.Value<string>("DataType");
                string ioType = variableJToken.Value<string>("IOType");
                bool opc = variableJToken.Value<bool>("OPC");
                string description = variableJToken.Value<string>("Description");

                string opcText = null;
                if (opc) { opcText = YesText; }
                else { opcText = NoText; }

                string ioTypeText = null;
                // Only the two values from ProfiNetVariableIOTypeEnum are mapped: Input shows the
                // read-only text and Output shows the write-only text. Any other value is logged
                // and that variable gets no row, so the grid can hold fewer rows than the reply
                // has entries.
                if (ioType == ProfiNetVariableIOTypeEnum.Input) { ioTypeText = this.ReadOnlyText; }
                else if (ioType == ProfiNetVariableIOTypeEnum.Output) { ioTypeText = this.WriteOnlyText; }
                else { log.Error("无法识别的PROFINET读写类型: {0}", ioType); continue; }

                // Cells are inserted at positions 0 to 4 in the designer's column order: name,
                // data type, IO type, OPC, description.
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = name;
                row.Cells.Insert(0, nameCell);
                DataGridViewTextBoxCell typeCell = new DataGridViewTextBoxCell();
                typeCell.Value = dataType;
                row.Cells.Insert(1, typeCell);
                DataGridViewTextBoxCell ioTypeCell = new DataGridViewTextBoxCell();
                ioTypeCell.Value = ioTypeText;
                row.Cells.Insert(2, ioTypeCell);
                DataGridViewTextBoxCell opcCell = new DataGridViewTextBoxCell();
                opcCell.Value = opcText;
                row.Cells.Insert(3, opcCell);
                DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                descriptionCell.Value = description;
                row.Cells.Insert(4, descriptionCell);
                this.dataGridView.Rows.Add(row);

            }

        // Each early exit in this method jumps here, so layout is resumed and ShieldEvent is
        // cleared on those paths as well.
        LayoutEndTag:
            // 解除GUI列表布局
            this.dataGridView.ResumeLayout(true);

            // 关闭UI事件屏蔽开关
            this.ShieldEvent = false;
        }

        //====================================================================================================
        // 【功能扩展】IAppUICloser接口
        //====================================================================================================

        /// <summary> 用于UI关闭</summary>
        public void CloseUI()
        {
            // After this the references used by RenderUI and the double-click handler are null, so
            // both need to run before CloseUI, not after it.
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.ServerClient = null;
            this.AppSession = null;
        }

        //====================================================================================================
        // 【功能扩展】GUI事件定义
        //====================================================================================================

        /// <summary> 列表单元格绘制事件</summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            // RowIndex is zero-based, so the first row's header shows "1" and the row at index 9
            // shows "10".
            string rows = (e.RowIndex + 1).ToString();
            var centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center
            };
            // The text box covers only the row-header strip: from the row's left edge,
            // RowHeadersWidth wide and the full row height, with the number centred both ways.
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rows, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary> GUI列表双击变量条目事件</summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks are ignored while a render or an edit dialog opened from here is still
            // running.
            if (this.ShieldEvent) return;
            // 启动UI事件屏蔽开关，阻止响应后续用户动作的响应
            this.ShieldEvent = true;

            JToken unit = this.Tag as JToken;
            // The whole unit is handed to the edit form, not the clicked row, so it does not
            // matter which cell was double-clicked.
            if (unit != null)
            {
                // 弹出变量编辑框，进行变量编辑
                ProfiNetVariableEditPageForm pageForm =
                    this.AppSession.GetAppBean("ProfiNetVariableEditPageForm").GetValue<ProfiNetVariableEditPageForm>();
                pageForm.Tag = unit;
                // ShowDialog blocks until the form closes, and the RenderUI below then reloads the
                // list to pick up any save. RenderUI clears ShieldEvent at its end, and the
                // assignment after this block covers the path where Tag holds no JToken.
                pageForm.ShowDialog(this.GUIStack.Peek());

                // 刷新变量列表
                this.RenderUI();
            }
            // 关闭UI事件屏蔽开关
            this.ShieldEvent = false;
        }
    }
}

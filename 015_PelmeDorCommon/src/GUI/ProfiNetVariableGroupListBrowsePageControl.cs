/*
 * Lists the variable groups of one unit in a read-only, single-selection grid and opens an edit
 * dialog for a double-clicked group. RenderUI takes the unit from Tag as a JToken, sends its "Id"
 * to "/Business/ProfiNet/Variable/GetGroupList", and adds one row per group, with the row's Tag
 * holding that group's JToken. Double-clicking hands the stored JToken to the group edit form,
 * shows that form modally and re-renders the grid. InputText and OutputText come from
 * Initialization. ShieldEvent makes the double-click handler ignore clicks while a render or a
 * dialog is in progress.
 */
#pragma warning disable CS0109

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
    /// <summary>ProfiNet变量分组列表浏览页UI</summary>
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name="ProfiNetVariableGroupListBrowsePageControl", Type=typeof(ProfiNetVariableGroupListBrowsePageControl))]
    [System.Obsolete]
    public partial class ProfiNetVariableGroupListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        /// <summary>启动日志系统</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only by the double-click handler to obtain the group edit form, and set to null in
        /// CloseUI.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Peek() supplies the owner window for the group edit dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>UI事件屏蔽开关</summary>
        private bool ShieldEvent;

        /// <summary>表示输入类型的文字</summary>
        private string InputText;

        /// <summary>表示输出类型的文字</summary>
        private string OutputText;

        /// <summary>构造函数</summary>
        public ProfiNetVariableGroupListBrowsePageControl()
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
            InputText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Type.Input}");
            // RenderUI puts these two texts into the IO type column, so Initialization needs to
            // run before it.
            OutputText = this.LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.Type.Output}");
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
            // Without a JToken in Tag, the grid stays empty after the Rows.Clear above.
            if (unit == null) { goto LayoutEndTag; }

            // 获取解析单元ID
            string unitId = unit.Value<string>("Id");

            // 服务器请求对应的解析单元下的所有变量分组
            log.Debug("调用业务模块获取PROFINET变量分组列表");
            // This stays null unless the Success callback has run with a JArray reply before
            // Request() returns. A failed request is only logged and leaves the grid empty.
            JArray groupJArray = null;
            this.ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroupList", unitId).
                Success((groupListObject) =>
                {
                    log.Debug("业务模块成功获取PROFINET变量分组列表");
                    groupJArray = groupListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET变量分组列表");
                }).
                Request();

            if (groupJArray == null) { goto LayoutEndTag; }
            if (groupJArray.Count < 1) { goto LayoutEndTag; }

            // 渲染GUI列表
            foreach (JToken groupJToken in groupJArray)
            {
                DataGridViewRow row = new DataGridViewRow();
                // The row keeps its group JToken so the double-click handler can pass the whole
                // group on without reading the cells back.
                row.Tag = groupJToken;

                string name = groupJToken.Value<string>("Name");
                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = name;
                row.Cells.Insert(0, nameCell);

                string ioType = groupJToken.Value<string>("IOType");
                // The text starts as the raw value, so an unrecognised IOType is logged but still
                // shown unchanged and the row is kept. Only Input and Output are replaced by the
                // translated texts.
                string ioTypeText=ioType;
                if (ioType == ProfiNetVariableIOTypeEnum.Input) { ioTypeText = this.InputText; }
                else if (ioType == ProfiNetVariableIOTypeEnum.Output) { ioTypeText = this.OutputText; }
                else { log.Error("无法识别的PROFINET变量分组读写类型: {0}", ioType); }
                DataGridViewTextBoxCell ioTypeCell = new DataGridViewTextBoxCell();
                ioTypeCell.Value = ioTypeText;
                row.Cells.Insert(1, ioTypeCell);

                // AddrIn, AddrOut and Count are read as strings and shown as they are. Cells go in
                // at positions 0 to 4 to match the designer columns Name, IOType, AddrIn, AddOut
                // and Count.
                string addrIn = groupJToken.Value<string>("AddrIn");
                string addrOut = groupJToken.Value<string>("AddrOut");
                string count = groupJToken.Value<string>("Count");
                DataGridViewTextBoxCell addrInCell = new DataGridViewTextBoxCell();
                addrInCell.Value = addrIn;
                row.Cells.Insert(2, addrInCell);
                DataGridViewTextBoxCell addrOutCell = new DataGridViewTextBoxCell();
                addrOutCell.Value = addrOut;
                row.Cells.Insert(3, addrOutCell);
                DataGridViewTextBoxCell countCell = new DataGridViewTextBoxCell();
                countCell.Value = count;
                row.Cells.Insert(4, countCell);

                this.dataGridView.Rows.Add(row);
            }

            // Each early exit jumps here, so layout resumes and ShieldEvent is cleared on those
            // paths too.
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
            // This drops the references that RenderUI and the double-click handler use, so both
            // belong before this call.
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.ServerClient = null;
            this.AppSession = null;
        }

        //====================================================================================================
        // 【功能扩展】GUI事件定义
        //====================================================================================================

        /// <summary>GUI列表双击变量分组条目事件</summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks are ignored while rendering or while an edit dialog opened from here is still
            // showing.
            if (this.ShieldEvent) return;
            // 启动UI事件屏蔽开关，阻止响应后续用户动作的响应
            this.ShieldEvent = true;

            JToken unit = this.Tag as JToken;
            // The unit itself is not passed on; it only has to be present for the edit to go
            // ahead.
            if (unit == null) { goto LayoutEndTag; }

            int rowIndex = e.RowIndex;
            // A double-click on a column header gives RowIndex -1 and is ignored.
            if (rowIndex < 0) { goto LayoutEndTag; }
            if (rowIndex > this.dataGridView.Rows.Count) { goto LayoutEndTag; }

            DataGridViewRow row = this.dataGridView.Rows[rowIndex];
            if (row == null) { goto LayoutEndTag; }

            JToken group = row.Tag as JToken;
            // Rows whose Tag holds no group JToken are skipped.
            if (group == null) { goto LayoutEndTag; }

            // 弹出变量分组编辑框，进行变量编辑
            ProfiNetVariableGroupEditPageForm pageForm =
                AppSession.GetAppBean("ProfiNetVariableGroupEditPageForm").GetValue<ProfiNetVariableGroupEditPageForm>();
            pageForm.Tag = group;
            // ShowDialog blocks until the form is closed. The grid is then rebuilt from the server
            // so that edits show up, and that RenderUI call also clears ShieldEvent.
            pageForm.ShowDialog(this.GUIStack.Peek());

            // 刷新变量分组列表
            this.RenderUI();

        // Reached from every early exit and after the dialog, so the switch is off on each path
        // out of the handler.
        LayoutEndTag:
            // 关闭UI事件屏蔽开关
            this.ShieldEvent = false;
        }
    }
}

/*
 * Lists the variables of the PLC record held in Tag in a read-only grid and opens a browse dialog
 * for that PLC on double-click. RenderUI clears the grid and fetches the variable list by the
 * PLC's Id. For each variable it makes a further request to turn the storage area and IO type into
 * a display name, then adds a six-cell row. Double-clicking shows the browse form modally and then
 * calls RenderUI again. RowPostPaint numbers each row in its header, and CloseUI only drops the
 * injected references.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [Mimevan.Tools.UI.Local.AppUI(Name = "MitsubishiPLCVariableBrowsePageControl", Type = typeof(MitsubishiPLCVariableBrowsePageControl))]
    public partial class MitsubishiPLCVariableBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 应用会话
        [Mimevan.Tools.App.Local.AppResource]
        public IAppSession AppSession;

        // 事件服务客户端
        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;

        // 界面语言
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // 界面栈
        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public IGUIStack GUIStack;

        // 是否屏蔽事件
        bool ShieldEvent = false;

        // 渲染界面
        public void RenderUI()
        {
            // The Yes and No labels are translated once per render and reused for the OPC column
            // of every row.
            string yesName = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
            string noName = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

            // 清空所有记录
            dataGridView.Rows.Clear();

            // PLC数据信息
            JToken parentPLCJToken = this.Tag as JToken;
            // Without a PLC record in Tag the grid is left empty after the clear.
            if (parentPLCJToken != null)
            {
                string parentId = parentPLCJToken.Value<string>("Id");

                // 获取三菱PLC变量列表
                log.Debug("调用数据库模块获取三菱PLC变量列表");
                JArray variableJArray = null;
                // The list request is keyed by the parent PLC's Id; variableJArray stays null if
                // the request fails or the result is not a JArray, and then no rows are added.
                ServerClient.CreateRequest("/PLC/GetVariableList", parentId).Success((object variableListObject) => {

                    log.Debug("数据库模块成功获取三菱PLC变量列表");
                    variableJArray = variableListObject as JArray;

                }).Error((Exception ex) => {

                    log.Error(ex, "数据库模块未能成功获取三菱PLC变量列表");

                }).Request();

                // 数组非空
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (JToken variableJToken in variableJArray)
                    {
                        string variableName = variableJToken.Value<string>("Name");
                        string plcAddress = variableJToken.Value<string>("PLCAddress");
                        // StorageArea is not shown in the grid; it is only used together with
                        // IOType to look up the IO type's display name.
                        string storageArea = variableJToken.Value<string>("StorageArea");
                        string dataType = variableJToken.Value<string>("DataType");
                        string ioType = variableJToken.Value<string>("IOType");
                        bool opc = variableJToken.Value<bool>("OPC");
                        string description = variableJToken.Value<string>("Description");

                        // 读写类型
                        string ioTypeName = ioType;

                        // 查询读写类型
                        log.Debug("调用配置模块获取三菱PLC读写类型");
                        JToken ioTypeJToken = null;
                        JToken whereJToken = new JObject();
                        whereJToken["StorageArea"] = storageArea;
                        whereJToken["IOType"] = ioType;
                        // One lookup request is made per variable, so a list of 50 variables costs
                        // 51 requests per render.
                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", whereJToken).Success((object ioTypeObject) => {

                            log.Debug("配置模块成功获取三菱PLC读写类型");
                            ioTypeJToken = ioTypeObject as JToken;

                        }).Error((Exception ex) => {

                            log.Error(ex, "配置模块未能成功获取三菱PLC读写类型");

                        }).Request();

                        // 获取读写类型
                        if (ioTypeJToken == null)
                        {
                            // On a failed lookup only an error is logged, and the raw IOType value
                            // is shown.
                            log.Error("无法获取读写类型：" + ioType);
                        }
                        else
                        {
                            ioTypeName = ioTypeJToken.Value<string>("Name");
                        }

                        // 关联到OPC
                        string OPCName = noName;
                        if (opc == true)
                        {
                            OPCName = yesName;
                        }

                        // DataGridView行
                        DataGridViewRow row = new DataGridViewRow();

                        // DataGridView文本列
                        DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                        cell0.Value = variableName;
                        // Cells are inserted in the designer's column order: name, PLC address,
                        // data type, IO type, OPC, description; any change to the columns must be
                        // mirrored here.
                        row.Cells.Insert(0, cell0);

                        DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                        cell1.Value = plcAddress;
                        row.Cells.Insert(1, cell1);

                        DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                        cell2.Value = dataType;
                        row.Cells.Insert(2, cell2);

                        DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                        cell3.Value = ioTypeName;
                        row.Cells.Insert(3, cell3);

                        DataGridViewTextBoxCell cell4 = new DataGridViewTextBoxCell();
                        cell4.Value = OPCName;
                        row.Cells.Insert(4, cell4);

                        DataGridViewTextBoxCell cell5 = new DataGridViewTextBoxCell();
                        cell5.Value = description;
                        row.Cells.Insert(5, cell5);

                        // 记录变量信息
                        dataGridView.Rows.Add(row);
                    }
                }
            }
        }

        // 关闭界面
        public void CloseUI()
        {
            // Only references are dropped here; the grid rows stay as they were.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        // 构造函数
        public MitsubishiPLCVariableBrowsePageControl()
        {
            // 初始化界面
            InitializeComponent();
        }

        // 在表头显示序号
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            // RowIndex is zero-based, so the first row is labelled 1 and the tenth 10.
            string rowIdx = (e.RowIndex + 1).ToString();
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // The rectangle spans only the row-header strip at the row's left edge,
            // RowHeadersWidth wide, and the number is centered in it in the control's font.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIdx, Font, SystemBrushes.ControlText, rectangle, format);
        }

        // 打开三菱PLC变量浏览窗口
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // ShieldEvent keeps further double-clicks from opening a second dialog while the modal
            // loop of ShowDialog is still running.
            if (ShieldEvent == false)
            {
                // 屏蔽事件
                ShieldEvent = true;

                // PLC数据信息
                JToken parentPLCJToken = this.Tag as JToken;
                // The clicked row and cell are not used; a double-click anywhere in the grid opens
                // the dialog for the PLC in Tag.
                if (parentPLCJToken != null)
                {
                    // 显示三菱PLC变量浏览窗口
                    MitsubishiPLCVariableBrowsePageForm form = AppSession.GetAppBean("MitsubishiPLCVariableBrowsePageForm").GetValue<MitsubishiPLCVariableBrowsePageForm>();
                    form.Tag = parentPLCJToken;
                    // ShowDialog blocks until the dialog closes, so the RenderUI call below
                    // reloads the list only after the user has finished there.
                    form.ShowDialog(GUIStack.Peek());

                    // 重调渲染界面
                    RenderUI();
                }

                // 解除事件屏蔽
                ShieldEvent = false;
            }
        }
    }
}

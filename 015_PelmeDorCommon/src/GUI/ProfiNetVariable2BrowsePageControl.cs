/*
 * Lists the variables of one PROFINET module in a read-only grid and opens an edit form on
 * double-click. Initialization must run first, because it caches the translated read-only,
 * write-only, yes and no words that RenderGroup writes into cells. RenderUI clears the grid, asks
 * the server for the module's variable groups using the Id in Tag, and calls RenderGroup for each
 * group, which fetches that group's variables and adds one row per variable. A double-click shows
 * the edit form with the same Tag and then renders again. ShieldEvent keeps the handler idle
 * during rendering and while the dialog is open.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;


namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariable2BrowsePageControl", Type = typeof(PelmeDor.Common.GUI.ProfiNetVariable2BrowsePageControl))]
    public class ProfiNetVariable2BrowsePageControl : UserControl, IAppUI, IAppInitializable
    {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These four members are marked as AppResource. In this class, only CloseUI assigns them,
        /// and it clears them; every server call and the double-click handler depend on them.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource]
        public IAppSession AppSession;

        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Set while RenderUI runs and while the edit dialog is open, and the double-click handler
        /// ignores clicks while it is set. RenderUI clears it at its end, so a render started from
        /// the handler resets it before the handler does.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// These are filled by Initialization. If it has not run, they stay null and the IO and OPC
        /// cells come out empty.
        /// </summary>
        private string ReadOnlyText;
        private string WriteOnlyText;
        private string YesText;
        private string NoText;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;

        public ProfiNetVariable2BrowsePageControl()
        {
            InitializeComponent();
        }

        public void Initialization()
        {
            ReadOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.ReadOnly}");
            WriteOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.WriteOnly}");
            YesText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.OPC.True}");
            NoText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.OPC.False}");
        }

        /// <summary>
        /// Each call starts from an empty grid, so rendering twice does not duplicate rows. With no
        /// JToken in Tag, the grid is left empty.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            // 渲染变量列表前，先暂停布局, 降低表格控件渲染时的消耗
            dataGridView.SuspendLayout();

            // 渲染变量列表前，先清空表格控件的显示数据
            dataGridView.Rows.Clear();

            // 读取传参
            JToken MyTag = Tag as JToken;

            if (MyTag != null)
            {
                // 读取模块信息
                string ProfiNetId = MyTag.Value<string>("Id");

                // 通过Socket通讯获取变量分组信息
                log.Debug("调用数据库模块获取PROFINET变量分组列表");
                JArray GroupJArray = null;
                // GroupJArray is read as soon as Request() returns, so groups render only if the
                // Success callback has run by then. An error or a non-array result leaves the grid
                // empty.
                ServerClient.CreateRequest("/ProfiNet/Variable/GetGroupList", ProfiNetId)
                    .Success(delegate (object groupListObject)
                    {
                        log.Debug("数据库模块成功获取PROFINET变量分组列表");
                        GroupJArray = groupListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET变量分组列表");
                    })
                    .Request();

                if (GroupJArray != null && GroupJArray.Count > 0)
                {
                    foreach (JToken GroupJToken in GroupJArray)
                    {
                        RenderGroup(GroupJToken);
                    }
                }
            }

            // 渲染变量列表后，恢复布局
            dataGridView.ResumeLayout(true);

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Fetches one group's variables by the group's Id and adds a row for each. A null group, a
        /// failed request or an empty list adds nothing.
        /// </summary>
        private void RenderGroup(JToken param)
        {
            // 读取传参
            if (param == null)
            {
                return;
            }

            // 读取模块信息
            string GroupId = param.Value<string>("Id");

            // 通过Socket通讯获取变量分组列表
            log.Debug("调用数据库模块获取PROFINET变量列表");
            JArray VariableJArray = null;            // 变量JArray容器
            ServerClient.CreateRequest("/ProfiNet/GetVariableList", GroupId)
                .Success(delegate (object variableListObject)
                {
                    log.Debug("数据库模块成功获取PROFINET变量列表");
                    VariableJArray = variableListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
                })
                .Request();

            if (VariableJArray == null)
            {
                return;
            }

            if (VariableJArray.Count < 1)
            {
                return;
            }

            foreach (JToken VariableJToken in VariableJArray)
            {
                string Name = VariableJToken.Value<string>("Name");
                string DataType = VariableJToken.Value<string>("DataType");
                string IOType = VariableJToken.Value<string>("IOType");
                bool OPC = VariableJToken.Value<bool>("OPC");
                string Description = VariableJToken.Value<string>("Description");

                string OPCString = null;
                if (OPC)
                {
                    OPCString = YesText;
                }
                else
                {
                    OPCString = NoText;
                }

                string IOString = null;
                // Input shows the read-only text and Output the write-only text. Any other value
                // is logged and that variable gets no row, so the grid can hold fewer rows than
                // the server returned.
                if (IOType == ProfiNetVariableIOTypeEnum.Input)
                {
                    IOString = ReadOnlyText;
                }
                else if (IOType == ProfiNetVariableIOTypeEnum.Output)
                {
                    IOString = WriteOnlyText;
                }
                else
                {
                    log.Error("无法识别的PROFINET读写类型: {0}", IOType);
                    continue;                // 跳过不合要求的类型
                }

                // 构建表格行
                DataGridViewRow VariableRow = new DataGridViewRow();

                // 构建表格单元格
                DataGridViewTextBoxCell NameColumn = new DataGridViewTextBoxCell();                    // 名称栏
                NameColumn.Value = Name;
                // Cells are inserted at indexes 0 to 4, matching the column order set in
                // InitializeComponent. The locals reuse the column field names but are cells, and
                // the fields themselves are not touched.
                VariableRow.Cells.Insert(0, NameColumn);

                DataGridViewTextBoxCell DataTypeColumn = new DataGridViewTextBoxCell();                // 数据类型栏
                DataTypeColumn.Value = DataType;
                VariableRow.Cells.Insert(1, DataTypeColumn);

                DataGridViewTextBoxCell IOTypeColumn = new DataGridViewTextBoxCell();                 // 读写类型栏
                IOTypeColumn.Value = IOString;
                VariableRow.Cells.Insert(2, IOTypeColumn);

                DataGridViewTextBoxCell OPCColumn = new DataGridViewTextBoxCell();                  // OPC列
                OPCColumn.Value = OPCString;
                VariableRow.Cells.Insert(3, OPCColumn);

                DataGridViewTextBoxCell DescriptionColumn = new DataGridViewTextBoxCell();              // 描述栏
                DescriptionColumn.Value = Description;
                VariableRow.Cells.Insert(4, DescriptionColumn);

                // 渲染变量列表中的一行
                dataGridView.Rows.Add(VariableRow);
            }
        }

        #region 框架事件
        /// <summary>
        /// Draws a 1-based row number centred in the row header, so RowIndex 0 shows as "1" and
        /// RowIndex 9 as "10". The drawing rectangle spans RowHeadersWidth from the row's left
        /// edge.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            // 计算行号字符串
            string RowNumber = (e.RowIndex + 1).ToString();
            // 设置对齐格式（居中）
            StringFormat AlignmentFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // 绘制行号（相对于RowHeadersColumn的居中位置）
            Rectangle RowRectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(RowNumber, this.Font, SystemBrushes.ControlText, RowRectangle, AlignmentFormat);
        }

        /// <summary>
        /// The edit form receives the module's Tag, not the clicked row, and opens modally with
        /// GUIStack.Peek() as owner. After it closes, RenderUI reloads the grid from the server.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken MyTag = Tag as JToken;

                if (MyTag != null)
                {
                    ProfiNetVariable2EditPageForm ProcessVariableEditPageForm = AppSession.GetAppBean("ProfiNetVariable2EditPageForm").GetValue<ProfiNetVariable2EditPageForm>();
                    ProcessVariableEditPageForm.Tag = MyTag;
                    ProcessVariableEditPageForm.ShowDialog(GUIStack.Peek());
                    RenderUI();
                }
                ShieldEvent = false;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a grid where users cannot add or delete rows and whole rows are selected. It has
        /// five read-only columns in the order RenderGroup relies on, with Description filling the
        /// remaining width. Both grid event handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetVariable2BrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
            this.IOTypeColumn.ReadOnly = true;
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            this.OPCColumn.ReadOnly = true;
            this.OPCColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.OPCColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // ProfiNetVariable2BrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ProfiNetVariable2BrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

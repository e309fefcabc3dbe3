/*
 * Lists the variables of a Siemens PLC channel in a read-only grid, using the channel Id taken
 * from the Tag token. RenderUI clears the grid and requests the variable list. For each variable
 * it sends a second request that turns the stored storage area and IO type into a display name,
 * and then builds a six-cell row. Row headers are painted with 1-based row numbers.
 * Double-clicking a cell opens a browse form modally with the same Tag and then calls RenderUI
 * again to reload. CloseUI only drops the injected references.
 */
using System;
using System.Windows.Forms;

using NLog;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SiemensPLCVariableBrowsePageControl", Type = typeof(SiemensPLCVariableBrowsePageControl))]
    public class SiemensPLCVariableBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region [属性]
        /// <summary>
        /// Used only by the double-click handler to obtain the browse form.
        /// </summary>
        [AppResource]
        public IAppSession AppSession = null;
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        #endregion
        #region ［变量］
        /// <summary>
        /// Set while the modal browse form is open and the list reloads, so a double-click that
        /// arrives during that time is ignored.
        /// </summary>
        private bool ShieldEvent = false;
        #endregion

        #region ［构件］
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PLCAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        #endregion

        #region ［构造方法］
        public SiemensPLCVariableBrowsePageControl()
        {
            InitializeComponent();
        }
        #endregion

        #region [用户界面]
        #region [render()方法]
        public void RenderUI()
        {
            //获取语言资源
            string LanguageResourceYes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
            string LanguageResourceNo = LanguageHelper.Translate("${PLC.GUI.Variable.No}");
            //清空表格
            dataGridView.Rows.Clear();
            //获取数据
            JToken JToken = this.Tag as JToken;
            // When Tag is not a JToken, the grid stays empty because its rows have already been
            // cleared.
            if (JToken != null)
            {
                //西门子PLC通道id
                string ChannelId = JToken.Value<string>("Id");

                //- 调用数据库模块获取西门子PLC变量列表
                log.Debug("调用数据库模块获取西门子PLC变量列表");
                // Stays null if only the Error callback runs, and then no rows are added.
                JArray variableJArray = null;
                ServerClient.CreateRequest("/PLC/GetVariableList", ChannelId).
                     Success((variableListObject) =>
                     {
                         log.Debug("数据库模块成功获取西门子PLC变量列表");
                         variableJArray = variableListObject as JArray;
                     }).
                     Error((ex) =>
                     {
                         log.Error(ex, "数据库模块未能成功获取西门子PLC变量列表");
                     }).
                     Request();
                //判断得到数据是否为空且数量大于0
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    //循环数据
                    foreach (JToken variableChild in variableJArray)
                    {
                        //变量的名称
                        string VarName = variableChild.Value<string>("Name");
                        //PLC地址
                        string PLCAddress = variableChild.Value<string>("PLCAddress");
                        //- 获取原始的存储区域
                        string OriginalStorageArea = variableChild.Value<string>("StorageArea");
                        //- 获取原始的数据类型
                        string OriginalDataType = variableChild.Value<string>("DataType");
                        //- 获取原始的读写类型
                        string OriginalIOType = variableChild.Value<string>("IOType");
                        //判断OPC标志
                        bool OPCFlag = variableChild.Value<bool>("OPC");
                        //备注
                        string Description = variableChild.Value<string>("Description");

                        //- 调用配置模块获取西门子PLC读写类型
                        log.Debug("调用配置模块获取西门子PLC读写类型");
                        //设置默认值
                        string ShowingIOType = OriginalIOType;
                        // One lookup request is made per variable, so a list of N variables costs
                        // N + 1 requests on each render.
                        JToken ioTypeJToken = null;
                        ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue",
                                                   new JObject() { { "StorageArea", OriginalStorageArea }, { "IOType", OriginalIOType } }).
                             Success((ioTypeObject) =>
                             {
                                 log.Debug("配置模块成功获取西门子PLC读写类型");
                                 ioTypeJToken = ioTypeObject as JToken;
                             }).
                             Error((ex) =>
                             {
                                 log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                             }).
                             Request();

                        // When the lookup fails, the IO type cell falls back to the stored IOType
                        // value unchanged; otherwise it shows the lookup token's Name.
                        if (ioTypeJToken == null)
                        {
                            log.Error("无法获取读写类型：" + OriginalIOType);
                        }
                        else
                        {
                            ShowingIOType = ioTypeJToken.Value<string>("Name");
                        }
                        //OPC标志
                        string ShowingOPCFlag = LanguageResourceNo;
                        if (OPCFlag == true)
                            ShowingOPCFlag = LanguageResourceYes;
                        //行
                        DataGridViewRow DataGridViewRow = new System.Windows.Forms.DataGridViewRow();
                        //变量名称的单元格
                        DataGridViewTextBoxCell VarNameCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        VarNameCell.Value = VarName;
                        // The insert positions 0 to 5 must match the column order set in
                        // InitializeComponent: Name, PLC address, data type, IO type, OPC,
                        // description. If the columns are reordered, these indexes have to change
                        // with them.
                        DataGridViewRow.Cells.Insert(0, VarNameCell);
                        //PLC地址
                        DataGridViewTextBoxCell PLCAddressCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        PLCAddressCell.Value = PLCAddress;
                        DataGridViewRow.Cells.Insert(1, PLCAddressCell);
                        //数据类型
                        DataGridViewTextBoxCell DataTypeCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        // The data type is shown as stored, with no lookup as is done for the IO
                        // type.
                        DataTypeCell.Value = OriginalDataType;
                        DataGridViewRow.Cells.Insert(2, DataTypeCell);
                        //读写类型
                        DataGridViewTextBoxCell IOTypeCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        IOTypeCell.Value = ShowingIOType;
                        DataGridViewRow.Cells.Insert(3, IOTypeCell);
                        //OPC标志
                        DataGridViewTextBoxCell OPCFlagCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        OPCFlagCell.Value = ShowingOPCFlag;
                        DataGridViewRow.Cells.Insert(4, OPCFlagCell);
                        //备注
                        DataGridViewTextBoxCell DescriptionCell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        DescriptionCell.Value = Description;
                        DataGridViewRow.Cells.Insert(5, DescriptionCell);
                        //添加到表格
                        dataGridView.Rows.Add(DataGridViewRow);
                    }
                }
            }
        }
        #endregion
        #region [closeui()方法]
        /// <summary>
        /// This control never pushes onto GUIStack, so unlike the add form it has nothing to pop
        /// here.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }
        #endregion
        #endregion

        #region [构件事件]
        #region [事件:修改自动生成的行头]
        /// <summary>
        /// Draws the row number centred over the row's left edge, using a box as wide as the row
        /// headers. For example, RowIndex 0 is drawn as "1". The text uses this control's Font.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            //DataGridView的行数从0开始，所以要+1
            string RowCount = (e.RowIndex + 1).ToString();
            System.Drawing.StringFormat stringFormat =
                new System.Drawing.StringFormat()
                {
                    Alignment = System.Drawing.StringAlignment.Center,
                    LineAlignment = System.Drawing.StringAlignment.Center
                };
            System.Drawing.Rectangle rocrect = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top,
                dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(RowCount, Font, System.Drawing.SystemBrushes.ControlText, rocrect, stringFormat);
        }
        #endregion
        #region [事件:行的双击事件]
        /// <summary>
        /// The clicked row and column are not read: the browse form always receives the channel
        /// token held in Tag, whichever cell was double-clicked.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //如果事件没有被屏蔽
            if (!ShieldEvent)
            {
                //屏蔽事件
                ShieldEvent = true;
                //获取数据
                JToken JToken = this.Tag as JToken;
                if (JToken != null)
                {
                    //变量修改窗口
                    SiemensPLCVariableBrowsePageForm SiemensPLCVariableBrowsePageForm =
                        AppSession.GetAppBean("SiemensPLCVariableBrowsePageForm").GetValue<SiemensPLCVariableBrowsePageForm>();
                    // ShowDialog is modal with GUIStack.Peek() as its owner, so RenderUI runs only
                    // after the browse form closes and then reloads the whole list from the
                    // server.
                    SiemensPLCVariableBrowsePageForm.Tag = JToken;
                    //显示窗口
                    SiemensPLCVariableBrowsePageForm.ShowDialog(GUIStack.Peek());
                    //重新加载变量列表
                    RenderUI();
                }
                //取消事件屏蔽
                ShieldEvent = false;
            }
        }
        #endregion
        #endregion

        #region [释放资源]
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region [初始化构件]
        /// <summary>
        /// The grid is read-only and the user cannot add or delete rows. The description column
        /// fills the remaining width, and the column order set here fixes the cell indexes used in
        /// RenderUI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiemensPLCVariableBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PLCAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.PLCAddressColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // PLCAddressColumn
            // 
            resources.ApplyResources(this.PLCAddressColumn, "PLCAddressColumn");
            this.PLCAddressColumn.Name = "PLCAddressColumn";
            this.PLCAddressColumn.ReadOnly = true;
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
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // SiemensPLCVariableBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "SiemensPLCVariableBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

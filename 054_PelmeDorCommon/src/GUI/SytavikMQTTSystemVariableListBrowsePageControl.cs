/*
 * A user control that lists the enabled system variables of the group whose "Id" is read from its
 * Tag, in a read-only grid. RenderUI clears the grid and fetches the variable list from the
 * server. For each variable it sends a further request that turns the QoS value into a display
 * name, then builds a seven-cell row in the same order as the designer columns. Double-clicking a
 * cell opens the update form as a modal dialog owned by the top of the GUI stack, then re-renders
 * so that edits show up. RowPostPaint draws 1-based row numbers in the row headers, and CloseUI
 * drops the injected services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTSystemVariableListBrowsePageControl", Type = typeof(SytavikMQTTSystemVariableListBrowsePageControl))]
    public class SytavikMQTTSystemVariableListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 私有变量
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用树
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion

        #region 接口方法
        public void RenderUI()
        {
            // The yes/no labels are translated once, before the loop, and reused for the History
            // and OPC cells of every row.
            string resYes = LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
            string resNo = LanguageHelper.Translate("${MQTT.GUI.Variable.No}");
            // Clearing first lets RenderUI run again after an edit without duplicating rows; a Tag
            // that is not a JToken leaves the grid empty.
            dataGridView.Rows.Clear();
            if (this.Tag is JToken sytavikMQTTDriverVariableGroupJToken)
            {
                string sytavikMQTTDriverVariableGroupId = sytavikMQTTDriverVariableGroupJToken.Value<string>("Id");

                //数据库模块获取创恒MQTT变量列表
                log.Debug("调用数据库模块获取启用的创恒MQTT系统变量列表");
                JArray variableJArray = null;
                ServerClient.CreateRequest("/MQTT/Sytavik/System/GetEnableVariableList", sytavikMQTTDriverVariableGroupId)
                   .Success(variableListObject =>
                   {
                       log.Debug("数据库模块成功获取启用的创恒MQTT系统变量列表");
                       variableJArray = variableListObject as JArray;
                   })
                   .Error(ex =>
                   {
                       log.Error(ex, "数据库模块未能成功获取启用的创恒MQTT系统变量列表");
                   })
                   .Request();

                // variableJArray stays null when the request fails or returns something other than
                // a JArray, and the grid then stays empty.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (var variableJToken in variableJArray)
                    {
                        string variabletName = variableJToken.Value<string>("Name");
                        string variableDataType = variableJToken.Value<string>("DataType");
                        string variableQoS = variableJToken.Value<string>("QoS");
                        string variableInterval = variableJToken.Value<string>("Interval");
                        bool variableHistory = variableJToken.Value<bool>("History");
                        bool variableOPC = variableJToken.Value<bool>("OPC");
                        string variableDescription = variableJToken.Value<string>("Description");

                        //配置模块根据服务质量获取信息
                        string variableQoSName = variableQoS;
                        log.Debug("调用配置模块获取MQTT服务质量");
                        // One extra request is sent per variable, so a list of N variables costs
                        // N+1 requests in total. If the lookup fails or returns a non-JToken, the
                        // cell shows the raw QoS value unchanged; for example "1" is displayed as
                        // "1".
                        JToken qosJToken = null;
                        ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", variableQoS)
                           .Success(qosObject =>
                           {
                               log.Debug("配置模块成功获取MQTT服务质量");
                               qosJToken = qosObject as JToken;
                           })
                           .Error(ex =>
                           {
                               log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                           })
                           .Request();

                        if (qosJToken != null)
                        {
                            variableQoSName = qosJToken.Value<string>("Name");
                        }

                        //Datagridview添加元素
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();

                        // Cells are inserted at indices 0 to 6 in the order the columns are added
                        // in InitializeComponent (Name, DataType, QoS, Interval, History, OPC,
                        // Description), so reordering one requires reordering the other.
                        DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                        NameCell.Value = variabletName;
                        dataGridViewRow.Cells.Insert(0, NameCell);

                        DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                        DataTypeCell.Value = variableDataType;
                        dataGridViewRow.Cells.Insert(1, DataTypeCell);

                        DataGridViewTextBoxCell QoSNameCell = new DataGridViewTextBoxCell();
                        QoSNameCell.Value = variableQoSName;
                        dataGridViewRow.Cells.Insert(2, QoSNameCell);

                        DataGridViewTextBoxCell IntervalCell = new DataGridViewTextBoxCell();
                        IntervalCell.Value = variableInterval;
                        dataGridViewRow.Cells.Insert(3, IntervalCell);

                        DataGridViewTextBoxCell HistoryCell = new DataGridViewTextBoxCell();
                        // Boolean flags are shown as the translated yes/no strings instead of
                        // True/False.
                        if (variableHistory)
                        {
                            HistoryCell.Value = resYes;
                        }
                        else
                        {
                            HistoryCell.Value = resNo;
                        }
                        dataGridViewRow.Cells.Insert(4, HistoryCell);

                        DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
                        if (variableOPC)
                        {
                            OPCCell.Value = resYes;
                        }
                        else
                        {
                            OPCCell.Value = resNo;
                        }
                        dataGridViewRow.Cells.Insert(5, OPCCell);

                        DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                        DescriptionCell.Value = variableDescription;
                        dataGridViewRow.Cells.Insert(6, DescriptionCell);


                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
        }

        /// <summary>
        /// Only the injected references are released; the grid and its rows are left to Dispose.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }
        #endregion

        #region UI事件方法
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.Tag is JToken sytavikMQTTDriverVariableGroupJToken)
            {
                // The update form is fetched from the session and given the same group token, so
                // it edits the group this list shows.
                UpdateSytavikMQTTSystemVariableListPageForm updateSytavikMQTTDriverVariableListPageForm = AppSession.GetAppBean("UpdateSytavikMQTTSystemVariableListPageForm").GetValue<UpdateSytavikMQTTSystemVariableListPageForm>();
                updateSytavikMQTTDriverVariableListPageForm.Tag = sytavikMQTTDriverVariableGroupJToken;
                // ShowDialog blocks until the update form closes, so the refresh below sees its
                // changes.
                updateSytavikMQTTDriverVariableListPageForm.ShowDialog(GUIStack.Peek());

                // Layout is suspended while RenderUI clears and refills the rows, then resumed
                // with an immediate layout pass.
                dataGridView.SuspendLayout();
                RenderUI();
                dataGridView.ResumeLayout(true);
            }
        }
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public SytavikMQTTSystemVariableListBrowsePageControl()
        {
            InitializeComponent();
        }

        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the row number after each row is painted. RowIndex 0 becomes "1", centred in a
            // rectangle that spans the row-header width at the row's top and height.
            DataGridView dataGridView = sender as DataGridView;
            //设置要绘制的字符串（这里是行标题）
            string str = (e.RowIndex + 1).ToString();
            //设置字符串格式
            StringFormat sf = new StringFormat();
            //水平居中
            sf.Alignment = StringAlignment.Center;
            //垂直居中
            sf.LineAlignment = StringAlignment.Center;
            //得到当前行标题的矩形对象
            Rectangle headerR = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            //绘制该行的标题
            e.Graphics.DrawString(str, this.Font, SystemBrushes.ControlText, headerR, sf);
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SytavikMQTTSystemVariableListBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QoSColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IntervalColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.QoSColumn,
            this.IntervalColumn,
            this.HistoryColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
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
            // QoSColumn
            // 
            resources.ApplyResources(this.QoSColumn, "QoSColumn");
            this.QoSColumn.Name = "QoSColumn";
            this.QoSColumn.ReadOnly = true;
            // 
            // IntervalColumn
            // 
            resources.ApplyResources(this.IntervalColumn, "IntervalColumn");
            this.IntervalColumn.Name = "IntervalColumn";
            this.IntervalColumn.ReadOnly = true;
            // 
            // HistoryColumn
            // 
            resources.ApplyResources(this.HistoryColumn, "HistoryColumn");
            this.HistoryColumn.Name = "HistoryColumn";
            this.HistoryColumn.ReadOnly = true;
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
            // SytavikMQTTSystemVariableListBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "SytavikMQTTSystemVariableListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The grid is read-only, uses full-row selection and blocks user add and delete, so its
        /// rows come only from RenderUI.
        /// </summary>
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn QoSColumn;
        private DataGridViewTextBoxColumn IntervalColumn;
        private DataGridViewTextBoxColumn HistoryColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;
    }
}

/*
 * Shows, in a read-only three-column grid, the MQTT topics of the item held in the control's Tag.
 * The host fills the four [AppResource] fields, then calls RenderUI. RenderUI clears the grid and
 * sends three server requests keyed by the item's "Id": system, publish and subscription topic
 * lists. It appends one row per returned topic, in that order. A row-paint handler numbers each
 * row in its header, and CloseUI drops the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using System.Drawing;
using System.ComponentModel;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTTopicListPageControl", Type = typeof(SytavikMQTTTopicListPageControl))]
    public class SytavikMQTTTopicListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// One logger is shared by all instances; it records each request and each failure, so a
        /// grid that comes up short can be traced in the log.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession = null;
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        /// <summary>
        /// 语言帮助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        /// <summary>
        /// 图形用户接口堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// InitializeComponent never assigns this, so the null check in Dispose skips it.
        /// </summary>
        private IContainer components = null;
        private DataGridView dataGridView;
        /// <summary>
        /// InitializeComponent adds the columns in this order (name, type, order number), and
        /// RenderUI inserts cells at indexes 0, 1 and 2 to match; reordering either side alone puts
        /// values under the wrong headers.
        /// </summary>
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn TopicTypeColumn;
        private DataGridViewTextBoxColumn OrderNumberColumn;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SytavikMQTTTopicListPageControl()
        {
            // This builds the grid and its columns only; the injected fields are still null at
            // this point, so nothing that uses them may run from the constructor.
            InitializeComponent();
        }

        /// <summary>
        /// 数据行绘制处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // Row numbers are 1-based, so RowIndex 0 prints "1" and RowIndex 4 prints "5".
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // The rectangle starts at the row's left edge and is only RowHeadersWidth wide, so the
            // centred number stays inside the row header and off the data cells.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, rectangle, sf);
        }

        /// <summary>
        /// 渲染图形用户接口
        /// </summary>
        public void RenderUI()
        {
            // The three type labels are translated once per render and reused for every row of
            // that kind.
            string systemStr = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Topic.System}");
            string pubStr = LanguageHelper.Translate("${MQTT.GUI.Topic.Publish}");
            string subStr = LanguageHelper.Translate("${MQTT.GUI.Topic.Subscription}");

            // The grid is cleared before the Tag check, so a render without a JToken Tag leaves an
            // empty grid rather than stale rows.
            dataGridView.Rows.Clear();
            JToken tag = this.Tag as JToken;
            if (tag != null)
            {
                // The item's "Id" is the only key sent to the server; a missing "Id" sends null.
                string sytavikId = tag.Value<string>("Id");

                //系统主题
                log.Debug("调用数据库模块获取远航MQTT系统主题列表");
                JArray systemTopicJArray = null;
                // The array is read right after Request() returns, so rows appear only if the
                // Success callback has set it by then. On failure the Error callback only logs and
                // the array stays null, which skips this section while the later requests still
                // run.
                ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", sytavikId)
                .Success((systemTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取远航MQTT系统主题列表");
                    systemTopicJArray = systemTopicListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远航MQTT系统主题列表");
                }).Request();
                // A null or empty result adds no rows.
                if (systemTopicJArray != null && systemTopicJArray.Count > 0)
                {
                    foreach (JToken systemTopicJToken in systemTopicJArray)
                    {
                        string name = systemTopicJToken.Value<string>("Name");
                        string orderNumber = systemTopicJToken.Value<string>("OrderNumber");
                        // A topic without a name gets a placeholder built from its order number:
                        // OrderNumber "3" gives "TOPIC3", and a missing OrderNumber gives just
                        // "TOPIC".
                        if (name == null || name.Length < 1)
                        {
                            name = "TOPIC" + orderNumber;
                        }
                        // Cells are inserted at fixed indexes 0 to 2 to line up with the name,
                        // type and order-number columns.
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        dataGridViewRow.Cells.Insert(0, nameCell);
                        DataGridViewTextBoxCell topicTypeCell = new DataGridViewTextBoxCell();
                        topicTypeCell.Value = systemStr;
                        dataGridViewRow.Cells.Insert(1, topicTypeCell);
                        DataGridViewTextBoxCell orderCell = new DataGridViewTextBoxCell();
                        orderCell.Value = orderNumber;
                        dataGridViewRow.Cells.Insert(2, orderCell);

                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }

                //发布主题
                log.Debug("调用数据库模块获取远航MQTT发布主题列表");
                JArray pubTopicJArray = null;
                // This follows the same pattern as the system list; publish rows come after all
                // system rows.
                ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", sytavikId)
                .Success((pubTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取远航MQTT发布主题列表");
                    pubTopicJArray = pubTopicListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远航MQTT发布主题列表");
                }).Request();
                if (pubTopicJArray != null && pubTopicJArray.Count > 0)
                {
                    foreach (JToken pubTopicJToken in pubTopicJArray)
                    {
                        string name = pubTopicJToken.Value<string>("Name");
                        string orderNumber = pubTopicJToken.Value<string>("OrderNumber");
                        if (name == null || name.Length < 1)
                        {
                            name = "TOPIC" + orderNumber;
                        }
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        dataGridViewRow.Cells.Insert(0, nameCell);
                        DataGridViewTextBoxCell topicTypeCell = new DataGridViewTextBoxCell();
                        topicTypeCell.Value = pubStr;
                        dataGridViewRow.Cells.Insert(1, topicTypeCell);
                        DataGridViewTextBoxCell orderCell = new DataGridViewTextBoxCell();
                        orderCell.Value = orderNumber;
                        dataGridViewRow.Cells.Insert(2, orderCell);

                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }

                //订阅主题
                log.Debug("调用数据库模块获取远航MQTT订阅主题列表");
                JArray subTopicJArray = null;
                // Subscription rows are added last.
                ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopicList", sytavikId)
                .Success((subTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取远航MQTT订阅主题列表");
                    subTopicJArray = subTopicListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远航MQTT订阅主题列表");
                }).Request();
                if (subTopicJArray != null && subTopicJArray.Count > 0)
                {
                    foreach (JToken subTopicJToken in subTopicJArray)
                    {
                        string name = subTopicJToken.Value<string>("Name");
                        string orderNumber = subTopicJToken.Value<string>("OrderNumber");
                        if (name == null || name.Length < 1)
                        {
                            name = "TOPIC" + orderNumber;
                        }
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        // Only subscription rows keep their source token in Tag; system and
                        // publish rows leave Tag null, so any code reading a row's Tag must allow
                        // for that.
                        dataGridViewRow.Tag = subTopicJToken;
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        dataGridViewRow.Cells.Insert(0, nameCell);
                        DataGridViewTextBoxCell topicTypeCell = new DataGridViewTextBoxCell();
                        topicTypeCell.Value = subStr;
                        dataGridViewRow.Cells.Insert(1, topicTypeCell);
                        DataGridViewTextBoxCell orderCell = new DataGridViewTextBoxCell();
                        orderCell.Value = orderNumber;
                        dataGridViewRow.Cells.Insert(2, orderCell);

                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
        }

        /// <summary>
        /// 关闭图形用户接口
        /// </summary>
        public void CloseUI()
        {
            // RenderUI dereferences LanguageHelper and ServerClient, so calling it after this
            // throws NullReferenceException.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 清除所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on disposing calls; the base call then
            // disposes the control and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SytavikMQTTTopicListPageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TopicTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.TopicTypeColumn,
            this.OrderNumberColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // TopicTypeColumn
            // 
            resources.ApplyResources(this.TopicTypeColumn, "TopicTypeColumn");
            this.TopicTypeColumn.Name = "TopicTypeColumn";
            this.TopicTypeColumn.ReadOnly = true;
            // 
            // OrderNumberColumn
            // 
            this.OrderNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.OrderNumberColumn, "OrderNumberColumn");
            this.OrderNumberColumn.Name = "OrderNumberColumn";
            this.OrderNumberColumn.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "SytavikMQTTTopicListPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

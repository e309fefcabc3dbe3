/*
 * Shows the publish and subscribe topics of one MQTT configuration in a read-only grid, and lets a
 * double-click open the matching edit dialog. RenderUI reads the configuration Id from the
 * control's Tag and translates the two type labels. It then clears the grid and fills it with
 * publish rows first, then subscribe rows, each list fetched through ServerClient. Every row keeps
 * its topic JToken in Tag, marked with a TopicType value, so the double-click handler can pick the
 * publish or subscribe edit path. After an edit dialog closes, the topic is fetched again and only
 * its QoS cell is rewritten.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "DefaultMQTTTopicListPageControl", Type = typeof(DefaultMQTTTopicListPageControl))]
    public class DefaultMQTTTopicListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// Re-entry guard for the double-click handler: it stays set while the handler runs, so a
        /// nested call during an open edit dialog returns at once.
        /// </summary>
        protected bool ShieldEvent = false;

        /// <summary>
        /// Configuration Id read from Tag in RenderUI and sent as the key with both topic list
        /// requests.
        /// </summary>
        private string MQTTId = null;

        /// <summary>
        /// Translated label for the type column of publish rows; SubscriptionText does the same for
        /// subscribe rows, and both are refreshed on every RenderUI.
        /// </summary>
        private string PublishText = null;

        private string SubscriptionText = null;      

        private IContainer components = null;

        /// <summary>
        /// Columns are in the order Name, TopicType, QoS, OrderNumber; the loaders insert cells at
        /// indexes 0 to 3 and the edit methods rewrite index 2, so these must stay aligned.
        /// </summary>
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn TopicTypeColumn;
        private DataGridViewTextBoxColumn QoSColumn;
        private DataGridViewTextBoxColumn OrderNumberColumn;

        /// <summary>
        /// Does nothing unless Tag holds a JToken; a token without "Id" leaves MQTTId null. Rows
        /// are cleared first so a repeated render does not duplicate topics.
        /// </summary>
        public void RenderUI()
        {
            var tagObject = Tag;
            var mqttJToken = tagObject as JToken;
            if (mqttJToken == null)
            {
                return;
            }

            MQTTId = mqttJToken.Value<string>("Id");

            PublishText = LanguageHelper.Translate("${MQTT.Default.GUI.Topic.Publish}");

            SubscriptionText = LanguageHelper.Translate("${MQTT.Default.GUI.Topic.Subscription}");

            dataGridView.Rows.Clear();

            LoadPUBTopicList();

            LoadSUBTopicList();
        }

        /// <summary>
        /// Only releases the resource references, which RenderUI, the loaders and the edit methods
        /// all use, so none of them may run after this; the grid keeps its rows.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;

            ServerClient = null;

            LanguageHelper = null;

            GUIStack = null;
        }

        public DefaultMQTTTopicListPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps a stored QoS value to its display name with one config request per call. The Name
        /// is used only if the Success callback has set the token by the time Request() returns; on
        /// an error, a non-JToken reply or no callback yet, the stored value itself is returned,
        /// and a reply without "Name" yields null.
        /// </summary>
        private string GetQoSName(string param)
        {
            string name = param;

            {
                log.Debug("调用配置模块获取MQTT服务质量");
                JToken qosJToken = null;
                ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", param)
                    .Success((object qosObject) =>
                    {
                        log.Debug("配置模块成功获取MQTT服务质量");
                        qosJToken = qosObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                    })
                    .Request();
                if (qosJToken != null)
                {
                    name = qosJToken.Value<string>("Name");
                }
            }

            return name;
        }

        /// <summary>
        /// Fetches the publish topics for MQTTId and appends one row per topic. A failed request, a
        /// reply that is not a JArray, or an empty array adds no rows; each row added costs one
        /// more request through GetQoSName.
        /// </summary>
        private void LoadPUBTopicList()
        {
            log.Debug("调用数据库模块获取默认MQTT发布主题列表");
            JArray pubTopicJArray = null;
            ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopicList", MQTTId)
                .Success((object pubTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT发布主题列表");
                    pubTopicJArray = pubTopicListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT发布主题列表");
                })
                .Request();
            if (pubTopicJArray == null)
            {
                return;
            }

            if (pubTopicJArray.Count < 1)
            {
                return;
            }

            foreach (JToken topicJToken in pubTopicJArray)
            {
                // Marks the token as a publish topic; the double-click handler switches on this
                // string to choose EditPUBTopic, and this same token is later stored in the row's
                // Tag.
                topicJToken["TopicType"] = MQTTTopicTypeEnum.Producer;

                string qos = topicJToken.Value<string>("QoS");
                string orderNumber = topicJToken.Value<string>("OrderNumber");
                // The display name is "TOPIC" followed by the order number, e.g. OrderNumber "3"
                // gives "TOPIC3"; a missing OrderNumber appends nothing and gives "TOPIC".
                StringBuilder topicBuilder = new StringBuilder("TOPIC");
                topicBuilder.Append(orderNumber);
                string name = topicBuilder.ToString();
                string qosName = GetQoSName(qos);

                DataGridViewRow row = new DataGridViewRow();
                // The row carries its topic token so the edit path can find its Id and TopicType
                // later.
                row.Tag = topicJToken;
                var nameColumn = new DataGridViewTextBoxCell();
                nameColumn.Value = name;
                // Cell indexes follow the grid's column order set in InitializeComponent.
                row.Cells.Insert(0, nameColumn);
                var topicTypeColumn = new DataGridViewTextBoxCell();
                topicTypeColumn.Value = PublishText;
                row.Cells.Insert(1, topicTypeColumn);
                var qosColumn = new DataGridViewTextBoxCell();
                qosColumn.Value = qosName;
                row.Cells.Insert(2, qosColumn);
                var orderNumberColumn = new DataGridViewTextBoxCell();
                orderNumberColumn.Value = orderNumber;
                row.Cells.Insert(3, orderNumberColumn);

                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// Same flow as LoadPUBTopicList but for subscribe topics; RenderUI calls it second, so
        /// subscribe rows follow the publish rows.
        /// </summary>
        private void LoadSUBTopicList()
        {
            log.Debug("调用数据库模块获取默认MQTT订阅主题列表");
            JArray subTopicJArray = null;
            ServerClient.CreateRequest("/MQTT/Default/SUB/GetTopicList", MQTTId)
                .Success((object subTopicListObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT订阅主题列表");
                    subTopicJArray = subTopicListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT订阅主题列表");
                })
                .Request();
            if (subTopicJArray == null)
            {
                return;
            }

            if (subTopicJArray.Count < 1)
            {
                return;
            }

            foreach (JToken topicJToken in subTopicJArray)
            {
                // Marks the token so a double-click takes the EditSUBTopic path.
                topicJToken["TopicType"] = MQTTTopicTypeEnum.Subscriber;

                string qos = topicJToken.Value<string>("QoS");
                string orderNumber = topicJToken.Value<string>("OrderNumber");
                StringBuilder topicBuilder = new StringBuilder("TOPIC");
                topicBuilder.Append(orderNumber);
                string name = topicBuilder.ToString();
                string qosName = GetQoSName(qos);

                DataGridViewRow row = new DataGridViewRow();
                row.Tag = topicJToken;
                var nameColumn = new DataGridViewTextBoxCell();
                nameColumn.Value = name;
                row.Cells.Insert(0, nameColumn);
                var topicTypeColumn = new DataGridViewTextBoxCell();
                topicTypeColumn.Value = SubscriptionText;
                row.Cells.Insert(1, topicTypeColumn);
                var qosColumn = new DataGridViewTextBoxCell();
                qosColumn.Value = qosName;
                row.Cells.Insert(2, qosColumn);
                var orderNumberColumn = new DataGridViewTextBoxCell();
                orderNumberColumn.Value = orderNumber;
                row.Cells.Insert(3, orderNumberColumn);

                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// Opens the publish-topic edit form modally, owned by the top of GUIStack, with the row's
        /// token as its Tag, then re-reads the topic by Id. Only the QoS cell is refreshed from the
        /// reloaded data; if the reload fails the row is left as it was.
        /// </summary>
        private void EditPUBTopic(DataGridViewRow row, JToken topicJToken)
        {
            var topicId = topicJToken.Value<string>("Id");

            UpdateDefaultMQTTPUBTopicPageForm topicForm = AppSession.GetAppBean("UpdateDefaultMQTTPUBTopicPageForm").GetValue<UpdateDefaultMQTTPUBTopicPageForm>();
            topicForm.Tag = topicJToken;
            topicForm.ShowDialog(GUIStack.Peek());

            log.Debug("调用数据库模块获取默认MQTT发布主题");
            JToken topicJToken2 = null;
            ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopic", topicId)
                .Success((object topicObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT发布主题");
                    topicJToken2 = topicObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT发布主题");
                })
                .Request();
            if (topicJToken2 == null)
            {
                return;
            }

            var qos = topicJToken2.Value<string>("QoS");
            var qosName = GetQoSName(qos);
            // Skips the update when the QoS cell is not a text box cell.
            if (!(row.Cells[2] is DataGridViewTextBoxCell cell)) return;
            cell.Value = qosName;
        }

        /// <summary>
        /// Subscribe counterpart of EditPUBTopic, using its own edit form and its own GetTopic
        /// request.
        /// </summary>
        private void EditSUBTopic(DataGridViewRow row, JToken topicJToken)
        {
            var topicId = topicJToken.Value<string>("Id");

            UpdateDefaultMQTTSUBTopicPageForm topicForm = AppSession.GetAppBean("UpdateDefaultMQTTSUBTopicPageForm").GetValue<UpdateDefaultMQTTSUBTopicPageForm>();
            topicForm.Tag = topicJToken;
            topicForm.ShowDialog(GUIStack.Peek());

            log.Debug("调用数据库模块获取默认MQTT订阅主题");
            JToken topicJToken2 = null;
            ServerClient.CreateRequest("/MQTT/Default/SUB/GetTopic", topicId)
                .Success((object topicObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQT订阅主题");
                    topicJToken2 = topicObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT订阅主题");
                })
                .Request();
            if (topicJToken2 == null)
            {
                return;
            }

            var qos = topicJToken2.Value<string>("QoS");
            var qosName = GetQoSName(qos);
            if (!(row.Cells[2] is DataGridViewTextBoxCell cell)) return;
            cell.Value = qosName;
        }

        /// <summary>
        /// Sends a double-click to the edit method for the row's TopicType. A header click (row
        /// index -1), a row without a JToken Tag, or a TopicType matching neither constant does
        /// nothing.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var rowIndex = e.RowIndex;
            if (rowIndex >= 0)
            {
                var row = dataGridView.Rows[rowIndex];

                if (row != null)
                {
                    var topicObject = row.Tag;
                    var topicJToken = topicObject as JToken;
                    if (topicJToken != null)
                    {
                        var topicType = topicJToken.Value<string>("TopicType");
                        // TopicType was written by the loaders as one of these string constants
                        // and is read back here as a string.
                        switch (topicType)
                        {
                            case MQTTTopicTypeEnum.Producer:
                                EditPUBTopic(row, topicJToken);
                                break;
                            case MQTTTopicTypeEnum.Subscriber:
                                EditSUBTopic(row, topicJToken);
                                break;
                        }
                    }
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Draws the 1-based row number centred in each row's header, e.g. row index 0 shows "1",
        /// in a box as wide as the grid's row headers and using the control's Font.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            string rowNumber = (e.RowIndex + 1).ToString();

            StringFormat stringFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, Font, SystemBrushes.ControlText, headerBounds, stringFormat);
        }

        /// <summary>
        /// Disposes the designer components container when called from Dispose(), then the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid as read-only with full-row selection, no user-added or deleted rows, and
        /// the last column filling the remaining width. Header texts and layout come from the
        /// resources, and the double-click and row-number paint handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultMQTTTopicListPageControl));
            dataGridView = new DataGridView();
            NameColumn = new DataGridViewTextBoxColumn();
            TopicTypeColumn = new DataGridViewTextBoxColumn();
            QoSColumn = new DataGridViewTextBoxColumn();
            OrderNumberColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            //
            // dataGridView
            //
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                NameColumn,
                TopicTypeColumn,
                QoSColumn,
                OrderNumberColumn});
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowTemplate.Height = 23;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.CellContentDoubleClick += new DataGridViewCellEventHandler(dataGridView_CellContentDoubleClick);
            dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dataGridView_RowPostPaint);
            //
            // NameColumn
            //
            resources.ApplyResources(NameColumn, "NameColumn");
            NameColumn.Name = "NameColumn";
            NameColumn.ReadOnly = true;
            //
            // TopicTypeColumn
            //
            resources.ApplyResources(TopicTypeColumn, "TopicTypeColumn");
            TopicTypeColumn.Name = "TopicTypeColumn";
            TopicTypeColumn.ReadOnly = true;
            //
            // QoSColumn
            //
            resources.ApplyResources(QoSColumn, "QoSColumn");
            QoSColumn.Name = "QoSColumn";
            QoSColumn.ReadOnly = true;
            //
            // OrderNumberColumn
            //
            OrderNumberColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(OrderNumberColumn, "OrderNumberColumn");
            OrderNumberColumn.Name = "OrderNumberColumn";
            OrderNumberColumn.ReadOnly = true;
            //
            // DefaultMQTTTopicListPageControl
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(dataGridView);
            Name = "DefaultMQTTTopicListPageControl";
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}

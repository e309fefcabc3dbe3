/*
 * Shows one topic's variables as a read-only grid and opens a browse dialog on double-click.
 * RenderUI reads the topic id from Tag, caches the translated Yes/No labels, clears the grid and
 * loads it. LoadVariableList requests the topic's variables, then for each row asks again for the
 * IO type's display name and builds the cells in column order. After the dialog closes the grid is
 * rebuilt the same way. CloseUI drops the injected services.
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

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Grid page listing the variables of one topic. Tag must hold the topic's JToken.
    /// </summary>
    [AppUI(Name = "AliyunMQTTVariableListBrowsePageControl", Type = typeof(AliyunMQTTVariableListBrowsePageControl))]
    public class AliyunMQTTVariableListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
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
        /// Blocks re-entry while the browse dialog is open.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Null until RenderUI runs with a JToken Tag; LoadVariableList sends it as the only
        /// request parameter, and a topic without Id leaves it null.
        /// </summary>
        private string TopicId = null;

        private string YesText = null;

        private string NoText = null;

        private IContainer components = null;

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// Does nothing if Tag is not a JToken. The Yes/No labels must be set before loading,
        /// because each row copies one of them.
        /// </summary>
        public void RenderUI()
        {
            var topicObject = Tag;
            var topicJToken = topicObject as JToken;
            if (topicJToken == null)
            {
                return;
            }

            TopicId = topicJToken.Value<string>("Id");

            YesText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.Yes}");

            NoText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.No}");

            // Clearing first means a failed or empty load shows no rows rather than the previous
            // topic's.
            dataGridView.Rows.Clear();

            LoadVariableList();
        }

        /// <summary>
        /// Must be the last call on this control: RenderUI, both loaders and the double-click
        /// handler all use these fields.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;

            ServerClient = null;

            LanguageHelper = null;

            GUIStack = null;
        }

        public AliyunMQTTVariableListBrowsePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the raw value when the lookup fails, so the cell still shows something.
        /// </summary>
        private string GetIOTypeName(string param)
        {
            string name = param;

            {
                log.Debug("调用配置模块获取MQTT读写类型");
                JToken ioTypeJToken = null;
                ServerClient.CreateRequest("/Config/MQTT/GetIOTypeByValue", param)
                    .Success((object ioTypeObject) =>
                    {
                        log.Debug("配置模块成功获取MQTT读写类型");
                        ioTypeJToken = ioTypeObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                    })
                    .Request();
                // ioTypeJToken is read right after Request returns, so only a result delivered
                // during that call is used; an error or no result keeps the raw value.
                if (ioTypeJToken != null)
                {
                    // A result without Name yields null, not the raw value, so the cell shows
                    // empty.
                    name = ioTypeJToken.Value<string>("Name");
                }
            }

            return name;
        }

        /// <summary>
        /// A null, non-array or empty result leaves the grid as it was. Every row costs one extra
        /// request for its IO type name.
        /// </summary>
        private void LoadVariableList()
        {
            log.Debug("调用数据库模块获取默认MQTT变量列表");
            JArray variableJArray = null;
            // Same pattern as GetIOTypeName; the reload after the dialog reuses the TopicId from
            // the last RenderUI even if Tag has changed since.
            ServerClient.CreateRequest("/MQTT/Default/GetVariableList", TopicId)
                .Success((object variableListObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT变量列表");
                })
                .Request();
            if (variableJArray == null)
            {
                return;
            }

            if (variableJArray.Count < 1)
            {
                return;
            }

            foreach (JToken variableJToken in variableJArray)
            {
                // Missing string fields become null and show as empty cells.
                var name = variableJToken.Value<string>("Name");
                var dataType = variableJToken.Value<string>("DataType");
                var ioType = variableJToken.Value<string>("IOType");
                // A missing OPC field is read as false and shows the No label.
                var opc = variableJToken.Value<bool>("OPC");
                var description = variableJToken.Value<string>("Description");

                // Example: a topic with 20 variables costs 21 requests, one for the list and one
                // lookup per row.
                var ioTypeName = GetIOTypeName(ioType);

                DataGridViewRow row = new DataGridViewRow();
                var nameColumn = new DataGridViewTextBoxCell();
                nameColumn.Value = name;
                // Cell positions must match the columns: name, data type, IO type, OPC,
                // description.
                row.Cells.Insert(0, nameColumn);
                var dataTypeColumn = new DataGridViewTextBoxCell();
                dataTypeColumn.Value = dataType;
                row.Cells.Insert(1, dataTypeColumn);
                var ioTypeColumn = new DataGridViewTextBoxCell();
                ioTypeColumn.Value = ioTypeName;
                row.Cells.Insert(2, ioTypeColumn);
                var opcColumn = new DataGridViewTextBoxCell();
                if (opc)
                {
                    opcColumn.Value = YesText;
                }
                else
                {
                    opcColumn.Value = NoText;
                }
                row.Cells.Insert(3, opcColumn);
                var descriptionColumn = new DataGridViewTextBoxCell();
                descriptionColumn.Value = description;
                row.Cells.Insert(4, descriptionColumn);

                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// Any cell double-click, including the header, opens the browser for the whole topic, not
        /// for the clicked row.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var topicObject = Tag;
            var topicJToken = topicObject as JToken;
            // A Tag that is not a JToken skips both the dialog and the reload but still clears the
            // shield.
            if (topicJToken != null)
            {
                // The dialog is fetched from the session by bean name, given the same topic token
                // as its Tag, and shown modally over the top of the GUI stack.
                AliyunMQTTVariableListBrowsePageForm aliyunMQTTVariableListBrowsePageForm = AppSession.GetAppBean("AliyunMQTTVariableListBrowsePageForm").GetValue<AliyunMQTTVariableListBrowsePageForm>();
                aliyunMQTTVariableListBrowsePageForm.Tag = topicJToken;
                aliyunMQTTVariableListBrowsePageForm.ShowDialog(GUIStack.Peek());

                // The list is rebuilt from the server after the dialog closes, because the dialog
                // may have changed the variables.
                dataGridView.SuspendLayout();
                dataGridView.Rows.Clear();
                LoadVariableList();
                dataGridView.ResumeLayout(true);
            }

            // Skipped if the dialog or the reload throws, which would leave later double-clicks
            // ignored.
            ShieldEvent = false;
        }

        /// <summary>
        /// Writes the 1-based row number into the row header.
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

            // The number is centred in a rectangle as wide as the row headers and as tall as the
            // row, in this control's Font; for RowIndex 4 it draws 5.
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, Font, SystemBrushes.ControlText, headerBounds, stringFormat);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order added here is the cell order LoadVariableList inserts at;
        /// ApplyResources supplies texts and sizes from this control's resources, and the
        /// Description column fills the width left over.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AliyunMQTTVariableListBrowsePageControl));
            dataGridView = new DataGridView();
            NameColumn = new DataGridViewTextBoxColumn();
            DataTypeColumn = new DataGridViewTextBoxColumn();
            IOTypeColumn = new DataGridViewTextBoxColumn();
            OPCColumn = new DataGridViewTextBoxColumn();
            DescriptionColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            //
            // dataGridView
            //
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                NameColumn,
                DataTypeColumn,
                IOTypeColumn,
                OPCColumn,
                DescriptionColumn});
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
            // DataTypeColumn
            //
            resources.ApplyResources(DataTypeColumn, "DataTypeColumn");
            DataTypeColumn.Name = "DataTypeColumn";
            DataTypeColumn.ReadOnly = true;
            //
            // IOTypeColumn
            //
            resources.ApplyResources(IOTypeColumn, "IOTypeColumn");
            IOTypeColumn.Name = "IOTypeColumn";
            IOTypeColumn.ReadOnly = true;
            //
            // OPCColumn
            //
            resources.ApplyResources(OPCColumn, "OPCColumn");
            OPCColumn.Name = "OPCColumn";
            OPCColumn.ReadOnly = true;
            //
            // DescriptionColumn
            //
            DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(DescriptionColumn, "DescriptionColumn");
            DescriptionColumn.Name = "DescriptionColumn";
            DescriptionColumn.ReadOnly = true;
            //
            // AliyunMQTTVariableListBrowsePageControl
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(dataGridView);
            Name = "AliyunMQTTVariableListBrowsePageControl";
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}

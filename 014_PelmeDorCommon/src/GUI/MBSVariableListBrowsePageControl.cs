/*
 * Shows a read-only grid of the variables for the item held in Tag, which is a JToken with an
 * "Id". RenderUI clears the grid, asks the server for that item's variable list, and then makes
 * one more request per variable to turn its IO type value into a display name. It keeps the raw
 * value when that lookup fails. Double-clicking a cell opens a modal form from the session with
 * the same Tag and reloads the grid after the form closes. CloseUI drops the injected references,
 * so neither RenderUI nor the double-click handler may run after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false), AppUI(Name = nameof(MBSVariableListBrowsePageControl), Type = typeof(MBSVariableListBrowsePageControl))]
    public class MBSVariableListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(nameof(LanguageHelper))]
        public ILanguageHelper LanguageHelper;

        [AppResource(nameof(GUIStack))]
        public IGUIStack GUIStack;

        /// <summary>
        /// Set while the double-click handler shows its dialog and reloads, so a second
        /// double-click during that time is ignored.
        /// </summary>
        private bool ShieldEvent;

        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewTextBoxColumn AddressColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        public void RenderUI()
        {

            // Translated once per render and reused for the OPC column of every row.
            var yes = LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
            var no = LanguageHelper.Translate("${MBS.GUI.Variable.No}");

            this.dataGridView.SuspendLayout();
            // Clearing first means a reload after the dialog replaces the rows rather than
            // appending to them.
            this.dataGridView.Rows.Clear();

            // Without a JToken in Tag, no request is made and the grid stays empty.
            JToken jToken = this.Tag as JToken;
            if (jToken != null)
            {
                var id = jToken.Value<string>("Id");
                log.Debug("调用数据库模块获取MBS变量列表");

                JArray variableJArray = null;
                ServerClient.CreateRequest("/MBS/GetVariableList", id)
                    .Success(obj =>
                    {
                        log.Debug("数据库模块成功获取MBS变量列表");
                        variableJArray = obj as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取MBS变量列表");
                    })
                    .Request();
                // Rows are added only if the Success callback has set the array by the time
                // Request() returns; after an error or a non-array result it stays null and the
                // grid stays empty.
                if (variableJArray != null)
                {
                    if (variableJArray.Count > 0)
                    {
                        foreach (var variable in variableJArray)
                        {
                            var name = variable.Value<string>("Name");
                            var dataType = variable.Value<string>("DataType");
                            var ioTypeValue = variable.Value<string>("IOType");
                            var address = variable.Value<string>("Address");
                            var opc = variable.Value<bool>("OPC");
                            var description = variable.Value<string>("Description");

                            // Starts as the raw value and is replaced by the looked-up token's
                            // "Name" only when that lookup returned a JToken.
                            var ioTypeString = ioTypeValue;
                            log.Debug("调用配置模块获取MBS读写类型");
                            JToken ioTypeJToken = null;
                            ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioTypeValue)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeString = ioTypeJToken.Value<string>("Name");
                            }

                            // A variable whose OPC is true shows the translated "Yes"; every other
                            // variable shows "No".
                            var opcString = no;
                            if (opc == true)
                            {
                                opcString = yes;
                            }

                            // Cells are inserted at indexes 0 to 5 in the same order as the
                            // columns added in InitializeComponent, so reordering the columns
                            // means changing these indexes too. The local cell variables below
                            // hide the column fields that share their names.
                            DataGridViewRow row = new DataGridViewRow();

                            DataGridViewTextBoxCell NameColumn = new DataGridViewTextBoxCell();
                            NameColumn.Value = name;
                            row.Cells.Insert(0, NameColumn);

                            DataGridViewTextBoxCell DataTypeColumn = new DataGridViewTextBoxCell();
                            DataTypeColumn.Value = dataType;
                            row.Cells.Insert(1, DataTypeColumn);

                            DataGridViewTextBoxCell IOTypeColumn = new DataGridViewTextBoxCell();
                            IOTypeColumn.Value = ioTypeString;
                            row.Cells.Insert(2, IOTypeColumn);

                            DataGridViewTextBoxCell AddressColumn = new DataGridViewTextBoxCell();
                            AddressColumn.Value = address;
                            row.Cells.Insert(3, AddressColumn);

                            DataGridViewTextBoxCell OPCColumn = new DataGridViewTextBoxCell();
                            OPCColumn.Value = opcString;
                            row.Cells.Insert(4, OPCColumn);

                            DataGridViewTextBoxCell DescriptionColumn = new DataGridViewTextBoxCell();
                            DescriptionColumn.Value = description;
                            row.Cells.Insert(5, DescriptionColumn);

                            this.dataGridView.Rows.Add(row);
                        }
                    }
                }

            }

            this.dataGridView.ResumeLayout(true);
        }

        public void CloseUI()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        public MBSVariableListBrowsePageControl()
        {
            InitializeComponent();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // The dialog gets the same Tag as this control, so it works on the same item.
                JToken jToken = this.Tag as JToken;
                if (jToken != null)
                {
                    var _MBSVariableListBrowsePageForm = AppSession.GetAppBean("MBSVariableListBrowsePageForm");

                    MBSVariableListBrowsePageForm MBSVariableListBrowsePageForm = _MBSVariableListBrowsePageForm.GetValue<MBSVariableListBrowsePageForm>();
                    MBSVariableListBrowsePageForm.Tag = jToken;
                    // Shown modally, owned by the form at the top of GUIStack, so the call blocks
                    // until the dialog closes.
                    MBSVariableListBrowsePageForm.ShowDialog(GUIStack.Peek());

                    // Reloads the list from the server after the dialog closes, so the grid shows
                    // its current state.
                    this.RenderUI();
                }

                // Cleared only after the dialog and the reload have finished.
                ShieldEvent = false;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableListBrowsePageControl));
            this.dataGridView = new DataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.DataTypeColumn = new DataGridViewTextBoxColumn();
            this.IOTypeColumn = new DataGridViewTextBoxColumn();
            this.AddressColumn = new DataGridViewTextBoxColumn();
            this.OPCColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.AddressColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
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
            // AddressColumn
            // 
            resources.ApplyResources(this.AddressColumn, "AddressColumn");
            this.AddressColumn.Name = "AddressColumn";
            this.AddressColumn.ReadOnly = true;
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            this.OPCColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // MBSVariableListBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "MBSVariableListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

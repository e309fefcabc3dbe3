/*
 * Lists the configurations under one template, identified by the JToken with an Id held in the
 * form's Tag, in a name, order number and description grid, and lets the user edit, delete or
 * import them. Load calls RenderUI, which fills the grid through ServerClient and pushes the form
 * onto GUIStack once. FormClosing calls CloseUI, which pops it and drops the injected resources,
 * so these must be set before loading. Save sends rows gathered by Check, delete first checks for
 * dependent entries, and a file import runs on a worker thread, then refreshes on the UI thread.
 * ShieldEvent blocks handlers while another runs.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "DPTemplateConfigForm", Type = typeof(DPTemplateConfigForm))]
    public class DPTemplateConfigForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 屏蔽界面事件
        /// </summary>
        private Boolean ShieldEvent = false;

        /// <summary>
        /// 是否已压入界面堆栈
        /// </summary>
        private Boolean Pushed = false;

        /// <summary>
        /// 框架事件
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言帮助类
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// 界面堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        private IContainer components = null;
        private OneClickDataGridView dataGridView;
        private Panel buttonPanel;
        private Button saveBtn;
        private Button deleteBtn;
        private Button addBtn;
        private OpenFileDialog openFileDialog;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn PositionColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// The shield is raised during InitializeComponent so that events fired while controls are
        /// built do not reach the handlers.
        /// </summary>
        public DPTemplateConfigForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 用户删除DPConfig
        /// </summary>
        private Boolean UserDeletingDPConfig(JToken param)
        {
            //通用错误
            String ErrorType = LanguageHelper.Translate("${DP.MessageType.Error}");
            // This message is shown when /DP/GetConfigList still returns entries for the row's Id.
            String Message = LanguageHelper.Translate("${DP.GUI.DPConfigUsed}");

            //获取ID
            String ConfigTemplateId = param.Value<String>("Id");

            //获取列表
            log.Debug("调用数据库模块获取DP配置列表");
            // Stays null if the request fails, and then the delete is abandoned.
            JArray dpConfigJArray = null;
            // Set only by the Error callback, so a failed request can be told apart from a list
            // that came back empty.
            Boolean listFailed = false;
            ServerClient.CreateRequest("/DP/GetConfigList", ConfigTemplateId)
                .Success((dpConfigListObject) =>
                {
                    log.Debug("数据库模块成功获取DP配置列表");
                    dpConfigJArray = dpConfigListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取DP配置列表");
                    listFailed = true;
                })
                .Request();

            // A failed lookup returns false, so the caller does not redraw and nothing is deleted.
            if (listFailed)
            {
                return false;
            }

            //存在关联项
            if (dpConfigJArray != null && dpConfigJArray.Count > 0)
            {
                // Any entry returned blocks the delete; with one or more, the user sees the error
                // and the row stays.
                MessageBox.Show(this, Message, ErrorType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //调用业务删除
            log.Debug("调用业务模块删除DP配置模板");
            // The code reads the lookup results as soon as Request() returns, so it relies on the
            // callbacks having run by then; the delete request follows only after the check
            // passes.
            ServerClient.CreateRequest("/Business/DP/Template/DeleteConfig", ConfigTemplateId)
                .Success((_) =>
                {
                    log.Debug("业务模块成功删除DP配置模板");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功删除DP配置模板");
                })
                .Request();

            // True is returned once the delete request has been made, whichever callback fired,
            // and deleteBtn_Click then reloads the grid.
            return true;
        }

        /// <summary>
        /// 检查数据表中数据
        /// </summary>
        private JArray Check()
        {

            //通用错误类型
            String ErrorType = LanguageHelper.Translate("${DP.MessageType.Error}");
            //DP配置模板名称不能为空
            String DPConfigNameNULL = LanguageHelper.Translate("${DP.GUI.DPConfigNameNULL}");

            //获取数据
            JArray changedJArray = null;

            // An empty grid leaves changedJArray null, which saveBtn_Click treats the same as a
            // failed check.
            if (dataGridView.Rows != null && dataGridView.Rows.Count > 0)
            {
                changedJArray = new JArray();
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    String Name = null;
                    // Cell 0 is the Name column and cell 2 the Description column, matching the
                    // column order set in InitializeComponent; cell 1, the order number, is not
                    // read back.
                    DataGridViewTextBoxCell nameCell = row.Cells[0] as DataGridViewTextBoxCell;
                    if (nameCell != null)
                    {
                        Name = nameCell.Value as String;
                    }

                    String Description = null;
                    DataGridViewTextBoxCell descriptionCell = row.Cells[2] as DataGridViewTextBoxCell;
                    if (descriptionCell != null)
                    {
                        Description = descriptionCell.Value as String;
                    }

                    //判断名称是否为空
                    if (Name == null || Name.Length < 1)
                    {
                        MessageBox.Show(this, DPConfigNameNULL, ErrorType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A single empty name aborts the whole save: null is returned and no row
                        // is sent, even rows that were valid.
                        return null;
                    }

                    //判断是否是老数据
                    JToken tagJToken = row.Tag as JToken;
                    // Only rows whose Tag holds the JToken set by RenderUI produce an update
                    // entry.
                    if (tagJToken != null)
                    {
                        String ConfigId = tagJToken.Value<String>("Id");

                        // For example, a row loaded with Id "a" and renamed to "X" yields
                        // {ConfigId: "a", Name: "X", Description: the current cell text}.
                        JToken outUpdateJToken = new JObject();
                        outUpdateJToken["ConfigId"] = ConfigId;
                        outUpdateJToken["Name"] = Name;
                        outUpdateJToken["Description"] = Description;

                        //保存
                        changedJArray.Add(outUpdateJToken);
                    }
                }
            }

            // The result is null on an empty grid or an empty name, and otherwise holds one entry
            // per tagged row.
            return changedJArray;
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void RenderUI()
        {
            // Raised so that button and dialog handlers ignore input while the grid is being
            // rebuilt.
            ShieldEvent = true;

            //获取数据
            if (Tag is JToken dpTemplateInfo)
            {

                //获取ID
                String DPTemplateId = dpTemplateInfo.Value<String>("Id");

                //清除画面
                dataGridView.Rows.Clear();

                //获取列表
                log.Debug("调用数据库模块获取DP配置模板列表");
                // This stays null if the request errors or returns a non-array; the grid was
                // already cleared, so it is then left empty.
                JArray dpConfigJArray = null;
                ServerClient.CreateRequest("/DP/Template/GetConfigList", DPTemplateId)
                    .Success((dpConfigListObject) =>
                    {
                        log.Debug("数据库模块成功获取DP配置模板列表");
                        dpConfigJArray = dpConfigListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置模板列表");
                    })
                    .Request();

                //存在相关配置
                if (dpConfigJArray != null && dpConfigJArray.Count > 0)
                {
                    foreach (var dpConfig in dpConfigJArray)
                    {
                        DataGridViewRow cfmEventRow = new DataGridViewRow();

                        //绑定ID描述
                        cfmEventRow.Tag = dpConfig;

                        //名称
                        DataGridViewTextBoxCell cNameCell = new DataGridViewTextBoxCell();
                        cNameCell.Value = dpConfig.Value<String>("Name");
                        cfmEventRow.Cells.Insert(0, cNameCell);

                        //序号
                        DataGridViewTextBoxCell cPositionCell = new DataGridViewTextBoxCell();
                        // The order number is shown in the read-only Position column.
                        cPositionCell.Value = dpConfig.Value<String>("OrderNumber");
                        cfmEventRow.Cells.Insert(1, cPositionCell);

                        //备注
                        DataGridViewTextBoxCell cDescriptionCell = new DataGridViewTextBoxCell();
                        cDescriptionCell.Value = dpConfig.Value<String>("Description");
                        cfmEventRow.Cells.Insert(2, cDescriptionCell);

                        //加入DataGridView
                        dataGridView.Rows.Add(cfmEventRow);
                    }

                    //判断数据量小于3时,显示ADD按钮,反之隐藏
                    if (dpConfigJArray.Count < 3)
                    {
                        // With one or two entries Add is enabled, and with three or more it is
                        // disabled. An empty or failed list skips this block and leaves the button
                        // as it was.
                        addBtn.Enabled = true;
                    }
                    else
                    {
                        addBtn.Enabled = false;
                    }
                }            
            }

            // Clearing here also ends the shield raised by deleteBtn_Click or saveBtn_Click before
            // they call RenderUI.
            ShieldEvent = false;

            //将该窗口压入界面堆栈
            if (!Pushed)
            {
                // Pushed ensures each refresh after the first does not push the form again;
                // CloseUI pops it and resets the flag.
                GUIStack.Push(this);
                Pushed = true;
            }
        }

        /// <summary>
        /// 退出界面保存数据
        /// </summary>
        public void CloseUI()
        {
            //弹出堆栈
            GUIStack.Pop();
            Pushed = false;

            //解除绑定
            GUIStack = null;
            // With GUIStack null, the import thread's UI callback skips RenderUI after the form
            // has closed. A later RenderUI call would need these resources set again.
            LanguageHelper = null;
            ServerClient = null;
            Tag = null;
        }

        private void addBtn_Click(object sender, EventArgs e)
        {
            // The dialog is owned by the form on top of the GUI stack; choosing a file raises
            // FileOk, which starts the import, so nothing else happens here.
            openFileDialog.ShowDialog(GUIStack.Peek());
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            // While the shield is up, a second click or a click during a rebuild or import is
            // ignored.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Only rows created by RenderUI carry a JToken Tag, so the selected row is deleted
                // only if it came from the server, and the grid is reloaded only when
                // UserDeletingDPConfig returns true.
                DataGridViewRow row = dataGridView.CurrentRow;
                if (row != null)
                {
                    JToken tagJToken = row.Tag as JToken;
                    if (tagJToken != null)
                    {
                        Boolean isdeleted = UserDeletingDPConfig(tagJToken);

                        if (isdeleted)
                        {
                            RenderUI();
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // A null result, from an empty grid or an empty name, means no update is sent and
                // the grid is not reloaded.
                JArray changedJArray = Check();

                if (changedJArray != null && changedJArray.Count > 0)
                {
                    //调用业务模块并刷新
                    log.Debug("调用业务模块修改DP配置模板列表");
                    ServerClient.CreateRequest("/Business/DP/Template/UpdateConfigList", changedJArray)
                        .Success((_) =>
                        {
                            log.Debug("业务模块成功修改DP配置模板列表");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改DP配置模板列表");
                        })
                        .Request();

                    // The grid is reloaded from the server after the update request, so it shows
                    // the stored values.
                    RenderUI();
                }

                ShieldEvent = false;
            }

        }

        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                //获取选中文件
                String SourceFile = openFileDialog.FileName;


                // An empty file name, a missing file or a Tag that is not a JToken only lowers the
                // shield; no request is sent.
                if (SourceFile != null && SourceFile.Length > 0)
                {
                    //文件存在
                    if (File.Exists(SourceFile))
                    {                 
                        if (Tag is JToken dpTempleteInfo)
                        {

                            String configTemplateId = dpTempleteInfo.Value<String>("Id");

                            //向异步任务模块发送增加DP配置模板的请求
                            log.Debug("调用异步任务模块导入DP配置模板");

                            // The import request carries the template Id as ParentId, the chosen
                            // file path, and Import set to true.
                            JToken addDPConfigParam = new JObject();
                            addDPConfigParam["ParentId"] = configTemplateId;
                            addDPConfigParam["SourceFilePath"] = SourceFile;
                            addDPConfigParam["Import"] = true;

                            // Copying these into locals means the worker thread keeps them even if
                            // CloseUI nulls the fields while the import runs.
                            IEventServerClient serverClient = ServerClient;
                            var rootGUI = GUIStack.RootGUI;
                            // The import runs off the UI thread, so the form stays responsive. The
                            // shield stays up until the refresh clears it, or until the thread
                            // ends if the form has closed.
                            new Thread(() =>
                            {                        
                                serverClient.CreateRequest("/Actuator/DP/Template/AddConfig", addDPConfigParam)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功导入DP配置模板");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功导入DP配置模板");
                                })
                                .Request();

                                // Invoke runs the refresh on the thread that owns the controls and
                                // waits for it to finish.
                                rootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    //刷新该界面的Grid
                                    if (GUIStack != null)
                                    {
                                        // GUIStack is null once CloseUI has run, so a form closed
                                        // during the import is not redrawn.
                                        RenderUI();
                                    }
                                }));

                                ShieldEvent = false;
                            }).Start();
                        }
                        else
                        {
                            ShieldEvent = false;
                        }       
                    }
                    else
                    {
                        ShieldEvent = false;
                    }
                }
                else
                {
                    ShieldEvent = false;
                }                   
            }
        }

        private void DPTemplateConfigForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void DPTemplateConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void DPTemplateConfigForm_Resize(object sender, EventArgs e)
        {
            Graphics graphics = Graphics.FromHwnd(Handle);
            // Widths are scaled by DPI over the 96 baseline. At 144 DPI the factor is 1.5, so Name
            // and Position each become ceil(100 × 1.5) = 150 px, and Description fills the
            // remaining width.
            double dpiX = graphics.DpiX / 96;
            graphics.Dispose();

            NameColumn.Width = System.Convert.ToInt32(Math.Ceiling(100 * dpiX));
            PositionColumn.Width = System.Convert.ToInt32(Math.Ceiling(100 * dpiX));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns are added as Name, Position (read-only) and Description, in that order; RenderUI
        /// and Check address cells by these indexes, so reordering the columns would break both.
        /// Texts, sizes and layout come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DPTemplateConfigForm));
            this.dataGridView = new OneClickDataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.PositionColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            this.buttonPanel = new Panel();
            this.saveBtn = new Button();
            this.deleteBtn = new Button();
            this.addBtn = new Button();
            this.openFileDialog = new OpenFileDialog();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.NameColumn,
                this.PositionColumn,
                this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // PositionColumn
            // 
            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            this.PositionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveBtn);
            this.buttonPanel.Controls.Add(this.deleteBtn);
            this.buttonPanel.Controls.Add(this.addBtn);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            // 
            // addBtn
            // 
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new EventHandler(this.addBtn_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FileOk += new CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // DPTemplateConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "DPTemplateConfigForm";
            this.FormClosing += new FormClosingEventHandler(this.DPTemplateConfigForm_FormClosing);
            this.Load += new EventHandler(this.DPTemplateConfigForm_Load);
            this.Resize += new EventHandler(this.DPTemplateConfigForm_Resize);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

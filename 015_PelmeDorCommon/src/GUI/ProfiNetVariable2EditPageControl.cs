/*
 * Lists the PROFINET variables of the device whose Id is in Tag, one table row per variable, and
 * lets the user toggle only each variable's OPC flag. RenderUI asks the server for the device's
 * variable groups, and RenderGroup asks for each group's variables and appends their rows, storing
 * each variable's JSON in the row Tag. Check later reads the rows back into an array of
 * VariableId/OPC pairs for the hosting form to submit. Initialization must run before rendering,
 * because RenderGroup uses the translated read-only and write-only labels it loads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{

    /// <summary>
    /// PROFINET变量编辑框
    /// 父UI类型 : PROFINET变量编辑框容器
    /// 是否必要 : 必要
    /// 唯一类型 : 全局(Global)
    /// 作用范围 : PROFINET变量编辑框容器
    /// UI 名称 : ProfiNetVariable2EditPageControl
    /// UI 类型 : ProfiNetVariable2EditPageControl
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariable2EditPageControl", Type = typeof(ProfiNetVariable2EditPageControl))]
    public class ProfiNetVariable2EditPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {

        // 日志对象
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Server客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 只读文字
        /// </summary>
        string ReadOnlyText;

        /// <summary>
        /// 只写文字
        /// </summary>
        string WriteOnlyText;

        /// <summary>
        /// Fills the IO-type labels from the injected language helper; if this has not run, both
        /// labels are null and the IO column stays blank.
        /// </summary>
        public void Initialization()
        {
            this.ReadOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.ReadOnly}");
            this.WriteOnlyText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.WriteOnly}");
        }

        // 渲染本Ui
        public void RenderUI()
        {
            // Rows are cleared on every call, so re-rendering replaces the table instead of
            // appending to it; each return path resumes layout.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();

            // 也获取PROFINET变量节点
            JToken jToken = this.Tag as JToken;
            if (jToken == null)
            {
                // 如果没有值，那么直接退出
                dataGridView.ResumeLayout(true);
                return;
            }

            // 获取ID
            string profiNetId = jToken.Value<string>("Id");

            // 这里开始尝试调用数据库读取一些数据
            log.Debug("调用数据库模块获取PROFINET变量分组列表");
            // Stays null unless the Success callback has assigned a JArray before the check below;
            // a failed request or a non-array result both leave it null and end rendering with an
            // empty table.
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroupList", profiNetId)
                .Success((groupListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET变量分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量分组列表");
                })
                .Request();

            // 先检查数据
            if (groupJArray == null)
            {
                dataGridView.ResumeLayout(true);
                return;
            }
            if (groupJArray.Count < 1)
            {
                dataGridView.ResumeLayout(true);
                return;
            }

            // 开始游离每一个分组
            foreach (var groupJson in groupJArray)
            {
                // 处理每一个分组
                RenderGroup(groupJson);
            }

            dataGridView.ResumeLayout(true);
        }
        /// <summary>
        /// After this, ServerClient and LanguageHelper are null, so RenderUI or Initialization
        /// needs them assigned again before use.
        /// </summary>
        public void CloseUI()
        {
            // 释放资源
            this.ServerClient = null;
            this.LanguageHelper = null;
        }
        public ProfiNetVariable2EditPageControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 数据检查
        /// </summary>
        /// <returns></returns>
        public JArray Check()
        {
            // Every row that has a JToken Tag and a checkbox in column 3 is reported, whether or
            // not its flag changed. For example, two rows give [{VariableId: a, OPC: true},
            // {VariableId: b, OPC: false}]. If no row qualifies, the result is null instead of an
            // empty array.
            JArray unModifyArray = null;

            // 如果表格没数据, 那么直接返回空
            if (dataGridView.Rows == null)
            {
                return null;
            }
            if(dataGridView.Rows.Count < 1)
            {
                return null;
            }

            // 开始构造数组
            unModifyArray = new JArray();
            // 开始枚举
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var change_jToken = row.Tag as JToken;
                if(change_jToken == null)
                {
                    continue;
                }

                // 获取ID
                string temp_id = change_jToken.Value<string>("Id");

                // 看看是否进行了修改
                DataGridViewCheckBoxCell cell = row.Cells[3] as DataGridViewCheckBoxCell;
                // Column 3 is the OPC checkbox that RenderGroup inserts; a row without one is
                // skipped.
                if(cell == null)
                {
                    // 如果不匹配，就直接抛弃
                    continue;
                }

                // 获取新的
                var temp_new = (bool)cell.Value;

                // 记录该变量的OPC设置
                var tepJo = new JObject();
                tepJo["VariableId"] = temp_id;
                tepJo["OPC"] = temp_new;
                unModifyArray.Add(tepJo);
            }

            if (unModifyArray != null)
            {
                if (unModifyArray.Count > 0)
                {
                    return unModifyArray;
                }
            }
            return null;
        }

        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="param"></param>
        void RenderGroup(JToken param)
        {
            // 先检查数据
            if (param == null)
            {
                return;
            }

            // 获取Id
            string groupId = param.Value<string>("Id");

            // 这里开始尝试调用数据库读取一些数据
            log.Debug("调用数据库模块获取PROFINET变量列表");
            JArray variableJArray = null;
            // Uses the same request pattern as RenderUI: variableJArray stays null on failure, and
            // the group then adds no rows.
            ServerClient.CreateRequest("/ProfiNet/GetVariableList", groupId)
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
                })
                .Request();

            // 先检查数据
            if (variableJArray == null)
            {
                return;
            }
            if (variableJArray.Count < 1)
            {
                return;
            }

            // 开始添加项
            foreach (var variableJson in variableJArray)
            {
                // 获取各种数据
                string var_name = variableJson.Value<string>("Name");
                string var_dataType = variableJson.Value<string>("DataType");
                string var_IOType = variableJson.Value<string>("IOType");
                bool var_UploadOPC = variableJson.Value<bool>("OPC");
                string var_description = variableJson.Value<string>("Description");

                // 转换，将IO类型转化为文字
                string var_realIO_text = null;
                // Only Input and Output are shown, as read-only and write-only; any other IOType
                // is logged and that variable gets no row.
                if (var_IOType == ProfiNetVariableIOTypeEnum.Input)
                {
                    var_realIO_text = this.ReadOnlyText;
                }
                else if (var_IOType == ProfiNetVariableIOTypeEnum.Output)
                {
                    var_realIO_text = this.WriteOnlyText;
                }
                else
                {
                    log.Error("无法识别的PROFINET读写类型: {0}", var_IOType);
                    continue;
                }


                // 添加该变量到UI上
                DataGridViewRow temp_row = new DataGridViewRow();

                // 先将JToken储存到行的Tag
                temp_row.Tag = variableJson.DeepClone();

                // 简单依次添加各种参数
                DataGridViewTextBoxCell temp_name = new DataGridViewTextBoxCell();
                // Cells are inserted at indices 0 to 4 in the designer's column order; Check
                // relies on the OPC checkbox being at index 3.
                temp_name.Value = var_name;
                temp_row.Cells.Insert(0, temp_name);
                DataGridViewTextBoxCell temp_datatype = new DataGridViewTextBoxCell();
                temp_datatype.Value = var_dataType;
                temp_row.Cells.Insert(1, temp_datatype);
                DataGridViewTextBoxCell temp_iotype = new DataGridViewTextBoxCell();
                temp_iotype.Value = var_realIO_text;
                temp_row.Cells.Insert(2, temp_iotype);
                DataGridViewCheckBoxCell temp_opc = new DataGridViewCheckBoxCell();
                temp_opc.Value = var_UploadOPC;
                temp_row.Cells.Insert(3, temp_opc);
                DataGridViewTextBoxCell temp_dec = new DataGridViewTextBoxCell();
                temp_dec.Value = var_description;
                temp_row.Cells.Insert(4, temp_dec);

                // 插入
                dataGridView.Rows.Add(temp_row);
            }
        }

        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // 先得到该DataGridView
            DataGridView dataGridView = sender as DataGridView;

            // 然后开始绘制
            string rowNumber = (e.RowIndex + 1).ToString();
            // Writes a one-based row number centred in the row header, so RowIndex 0 shows 1; the
            // header rectangle is RowHeadersWidth wide and as tall as the row.
            System.Drawing.StringFormat rowCenterFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center,
            };
            System.Drawing.Rectangle headBounds = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, System.Drawing.SystemBrushes.ControlText, headBounds, rowCenterFormat);
        }

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewCheckBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every column except OPCColumn is read-only and user row adding and deleting is off, so
        /// the OPC checkbox is the only value the user can change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetVariable2EditPageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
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
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // ProfiNetVariable2EditPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ProfiNetVariable2EditPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

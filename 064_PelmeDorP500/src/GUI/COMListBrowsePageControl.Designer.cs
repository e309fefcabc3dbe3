using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.P500.GUI
{
    partial class COMListBrowsePageControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public COMListBrowsePageControl()
        {
            InitializeComponent();
        }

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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelmeDor.P500.GUI.COMListBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PortTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BaudRateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CheckBitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataBitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StopBitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BrandColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MasterIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.PortTypeColumn,
            this.BaudRateColumn,
            this.CheckBitColumn,
            this.DataBitColumn,
            this.StopBitColumn,
            this.BrandColumn,
            this.DeviceTypeColumn,
            this.MasterIdColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // PortTypeColumn
            // 
            resources.ApplyResources(this.PortTypeColumn, "PortTypeColumn");
            this.PortTypeColumn.Name = "PortTypeColumn";
            this.PortTypeColumn.ReadOnly = true;
            // 
            // BaudRateColumn
            // 
            resources.ApplyResources(this.BaudRateColumn, "BaudRateColumn");
            this.BaudRateColumn.Name = "BaudRateColumn";
            this.BaudRateColumn.ReadOnly = true;
            // 
            // CheckBitColumn
            // 
            resources.ApplyResources(this.CheckBitColumn, "CheckBitColumn");
            this.CheckBitColumn.Name = "CheckBitColumn";
            this.CheckBitColumn.ReadOnly = true;
            // 
            // DataBitColumn
            // 
            resources.ApplyResources(this.DataBitColumn, "DataBitColumn");
            this.DataBitColumn.Name = "DataBitColumn";
            this.DataBitColumn.ReadOnly = true;
            // 
            // StopBitColumn
            // 
            resources.ApplyResources(this.StopBitColumn, "StopBitColumn");
            this.StopBitColumn.Name = "StopBitColumn";
            this.StopBitColumn.ReadOnly = true;
            // 
            // BrandColumn
            // 
            resources.ApplyResources(this.BrandColumn, "BrandColumn");
            this.BrandColumn.Name = "BrandColumn";
            this.BrandColumn.ReadOnly = true;
            // 
            // DeviceTypeColumn
            // 
            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            // 
            // MasterIdColumn
            // 
            resources.ApplyResources(this.MasterIdColumn, "MasterIdColumn");
            this.MasterIdColumn.Name = "MasterIdColumn";
            this.MasterIdColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // COMListBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "COMListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #region 事件处理器
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            // 在RowHeaders中绘制行索引
            string stt = (e.RowIndex + 1).ToString();
            StringFormat centerFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(stt, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                int rowIndex = e.RowIndex;
                if (rowIndex >= 0)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (!dataGridViewRow.IsNewRow)
                    {
                        // 串行端口JToken
                        JToken portJToken = dataGridViewRow.Tag as JToken;
                        if (portJToken != null)
                        {
                            // 获取ID
                            string portId = portJToken.Value<string>("Id");

                            // 类型界面窗口获取
                            UpdateCOMPortPageForm updatePortPageForm = AppSession.GetAppBean("UpdateCOMPortPageForm").GetValue<UpdateCOMPortPageForm>();
                            updatePortPageForm.Tag = portJToken;
                            updatePortPageForm.ShowDialog(GUIStack.Peek());

                            // 重新获取串行端口数据
                            log.Debug("调用数据库模块获取串行端口");
                            portJToken = null;
                            ServerClient.CreateRequest("/COM/GetPort", portId)
                                .Success(
                                    (portObject) =>
                                    {
                                        log.Debug("数据库模块成功获取串行端口");
                                        portJToken = portObject as JToken;
                                    }
                                )
                                .Error(
                                    (ex) =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取串行端口");
                                    }
                                )
                                .Request();
                            if (portJToken != null)
                            {
                                string baudRateName = portJToken.Value<string>("BaudRate");
                                string checkBitName = portJToken.Value<string>("CheckBit");
                                string dataBitName = portJToken.Value<string>("DataBit");
                                string stopBitName = portJToken.Value<string>("StopBit");
                                string brandValue = portJToken.Value<string>("Brand");
                                string deviceTypeName = portJToken.Value<string>("DeviceType");
                                string masterIdNmae = portJToken.Value<string>("MasterId");
                                string description = portJToken.Value<string>("Description");

                                string brandName = brandValue;

                                // 通过配置模块获取品牌名称
                                log.Debug("调用配置模块获取PLC设备品牌");
                                JToken brandJToken = null;
                                ServerClient.CreateRequest("/Config/P500PLC/GetBrandByValue", brandValue)
                                    .Success(
                                        (brandObject) =>
                                        {
                                            log.Debug("配置模块成功获取PLC设备品牌");
                                            brandJToken = brandObject as JToken;
                                        }
                                    )
                                    .Error(
                                        (ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取PLC设备品牌");
                                        }
                                    )
                                    .Request();
                                if (brandJToken != null)
                                {
                                    brandName = brandJToken.Value<string>("Name");
                                }

                                // 更新数据表格行
                                dataGridView.SuspendLayout();
                                dataGridViewRow.Tag = portJToken;
                                // 波特率
                                if (dataGridViewRow.Cells[2] is DataGridViewTextBoxCell dataGridViewTextBoxCell1)
                                {
                                    dataGridViewTextBoxCell1.Value = baudRateName;
                                }
                                // 校验位
                                if (dataGridViewRow.Cells[3] is DataGridViewTextBoxCell dataGridViewTextBoxCell2)
                                {
                                    dataGridViewTextBoxCell2.Value = checkBitName;
                                }
                                // 数据位
                                if (dataGridViewRow.Cells[4] is DataGridViewTextBoxCell dataGridViewTextBoxCell3)
                                {
                                    dataGridViewTextBoxCell3.Value = dataBitName;
                                }
                                // 停止位
                                if (dataGridViewRow.Cells[5] is DataGridViewTextBoxCell dataGridViewTextBoxCell4)
                                {
                                    dataGridViewTextBoxCell4.Value = stopBitName;
                                }
                                // 品牌
                                if (dataGridViewRow.Cells[6] is DataGridViewTextBoxCell dataGridViewTextBoxCell5)
                                {
                                    dataGridViewTextBoxCell5.Value = brandName;
                                }
                                // 设备型号
                                if (dataGridViewRow.Cells[7] is DataGridViewTextBoxCell dataGridViewTextBoxCell6)
                                {
                                    dataGridViewTextBoxCell6.Value = deviceTypeName;
                                }
                                // 主站ID
                                if (dataGridViewRow.Cells[8] is DataGridViewTextBoxCell dataGridViewTextBoxCell7)
                                {
                                    dataGridViewTextBoxCell7.Value = masterIdNmae;
                                }
                                // 备注
                                if (dataGridViewRow.Cells[9] is DataGridViewTextBoxCell dataGridViewTextBoxCell8)
                                {
                                    dataGridViewTextBoxCell8.Value = description;
                                }
                                dataGridView.ResumeLayout(true);
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        #endregion
    }
}

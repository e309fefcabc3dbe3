using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using IPAddressControlLib;
using Mimevan.Tools.App.Local;
using TorvoLin;
using System.Net.NetworkInformation;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.GUI
{
    [AppUI(Type = typeof(CPUPageControl), Name = "CPUPageControl")]
    public class CPUPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void RenderUI()
        {
            string localioLookup = LanguageHelper.Translate("${P500.GUI.CPU.LocalIO}");
            string cpuEIOIText = LanguageHelper.Translate("${P500.GUI.CPU.CPUExtendedIOInterface}");
            string slaveCIText = LanguageHelper.Translate("${P500.GUI.CPU.SlaveCommunicationInterface}");
            this.dataGridView.Rows.Clear();
            CPUTreeNode cpuTreeNode = this.Tag as CPUTreeNode;
            if (cpuTreeNode != null)
            {
                // 单设备
                JToken localLOCHubJToken = cpuTreeNode.LOCHubNode.Tag as JToken;
                if (localLOCHubJToken != null)
                {
                    localLOCHubJToken["OrderNumber"] = 0;
                }
                if (localLOCHubJToken != null)
                {
                    DataGridViewRow dataGridViewRow1 = new DataGridViewRow();
                    dataGridViewRow1.Tag = cpuTreeNode.LOCHubNode;
                    DataGridViewTextBoxCell dataGridViewTextBoxCell11 = new DataGridViewTextBoxCell();
                    dataGridViewTextBoxCell11.Value = localioLookup;
                    dataGridViewRow1.Cells.Insert(0, dataGridViewTextBoxCell11);
                    DataGridViewTextBoxCell dataGridViewTextBoxCell12 = new DataGridViewTextBoxCell();
                    dataGridViewTextBoxCell12.Value = "LOC";
                    dataGridViewRow1.Cells.Insert(1, dataGridViewTextBoxCell12);
                    DataGridViewTextBoxCell dataGridViewTextBoxCell13 = new DataGridViewTextBoxCell();
                    dataGridViewTextBoxCell13.Value = "0";
                    dataGridViewRow1.Cells.Insert(2, dataGridViewTextBoxCell13);
                    DataGridViewTextBoxCell dataGridViewTextBoxCell14 = new DataGridViewTextBoxCell();
                    dataGridViewTextBoxCell14.Value = cpuEIOIText;
                    dataGridViewRow1.Cells.Insert(3, dataGridViewTextBoxCell14);
                    this.dataGridView.Rows.Add(dataGridViewRow1);
                }
                // n设备，包含从站设备链
                if (cpuTreeNode.SlaveDeviceHubTreeNode.Nodes != null && cpuTreeNode.SlaveDeviceHubTreeNode.Nodes.Count > 0)
                {
                    int slaveDeviceCount = cpuTreeNode.SlaveDeviceHubTreeNode.Nodes.Count;
                    int slaveDeviceMaxIndex = slaveDeviceCount - 1;
                    for (int i = 0; i < slaveDeviceCount; i++)
                    {
                        TreeNode slaveDeviceTreeNode = cpuTreeNode.SlaveDeviceHubTreeNode.Nodes[i];
                        JToken slaveDeviceJToken = slaveDeviceTreeNode.Tag as JToken;
                        string devicaTypeCode = null;
                        if (slaveDeviceJToken != null)
                        {
                            devicaTypeCode = slaveDeviceJToken.Value<string>("DeviceType");
                            slaveDeviceJToken["OrderNumber"] = i + 1;
                        }
                        if (slaveDeviceJToken != null)
                        {
                            DataGridViewRow dataGridViewRow1 = new DataGridViewRow();
                            dataGridViewRow1.Tag = slaveDeviceTreeNode;
                            DataGridViewTextBoxCell dataGridViewTextBoxCell11 = new DataGridViewTextBoxCell();
                            dataGridViewTextBoxCell11.Value = slaveDeviceJToken.Value<string>("Name");
                            dataGridViewRow1.Cells.Insert(0, dataGridViewTextBoxCell11);
                            DataGridViewTextBoxCell dataGridViewTextBoxCell12 = new DataGridViewTextBoxCell();
                            dataGridViewTextBoxCell12.Value = slaveDeviceJToken.Value<string>("DeviceTypeName");
                            dataGridViewRow1.Cells.Insert(1, dataGridViewTextBoxCell12);
                            DataGridViewTextBoxCell dataGridViewTextBoxCell13 = new DataGridViewTextBoxCell();
                            dataGridViewTextBoxCell13.Value = slaveDeviceJToken.Value<string>("PositionName");
                            dataGridViewRow1.Cells.Insert(2, dataGridViewTextBoxCell13);
                            DataGridViewTextBoxCell dataGridViewTextBoxCell14 = new DataGridViewTextBoxCell();
                            dataGridViewTextBoxCell14.Value = slaveCIText;
                            dataGridViewRow1.Cells.Insert(3, dataGridViewTextBoxCell14);
                            this.dataGridView.Rows.Add(dataGridViewRow1);
                        }
                    }
                }
            }
        }

        public void CloseUI()
        {
            this.LanguageHelper = null;
            this.Tag = null;
        }

        private System.ComponentModel.IContainer components = null;

        public CPUPageControl()
        {
            this.InitializeComponent();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count)
            {
                DataGridViewRow dataGridViewRow = dataGridView.Rows[e.RowIndex];
                if (dataGridViewRow != null)
                {
                    TreeNode slaveDeviceTreeNode = dataGridViewRow.Tag as TreeNode;
                    if (slaveDeviceTreeNode != null)
                    {
                        JToken slaveDeviceJToken = slaveDeviceTreeNode.Tag as JToken;
                        if (slaveDeviceJToken != null)
                        {
                            string deviceTypeCode = slaveDeviceJToken.Value<string>("DeviceType");
                            if (deviceTypeCode != null)
                            {
                                if (deviceTypeCode == "3")
                                {
                                    CI510SlaveDeviceTreeNode ci510SlaveDeviceTreeNode = slaveDeviceTreeNode as CI510SlaveDeviceTreeNode;
                                    if (ci510SlaveDeviceTreeNode != null)
                                    {
                                        ci510SlaveDeviceTreeNode.Edit();
                                    }
                                }
                                else if (deviceTypeCode == "6")
                                {
                                    ModBusSlaveDeviceTreeNode modBusSlaveDeviceTreeNode = slaveDeviceTreeNode as ModBusSlaveDeviceTreeNode;
                                    if (modBusSlaveDeviceTreeNode != null)
                                    {
                                        modBusSlaveDeviceTreeNode.Edit();
                                    }
                                }
                                CPUTreeNode cpuTreeNode = this.Tag as CPUTreeNode;
                                if (cpuTreeNode != null)
                                {
                                    cpuTreeNode.RefreshSlaveDeviceList();
                                    cpuTreeNode.OnClick();
                                }
                            }
                        }
                    }
                }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CPUPageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();

            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                NameColumn,
                DeviceTypeColumn,
                PositionColumn,
                DescriptionColumn,
            });
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);

            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            this.PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "CPUPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DeviceTypeColumn;
        private DataGridViewTextBoxColumn PositionColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;
    }
}

/*
 * Shows a CPU tree node's local I/O module and its slave hub devices in two ways: a row of drawn
 * module pictures joined by a bus line, and a grid with one row per device. RenderUI rebuilds both
 * from the CPUTreeNode in Tag on every call. It also writes an "OrderNumber" into each device's
 * JToken: 0 for local I/O and index+1 for each slave. The click handler uses that number as the
 * grid row index to select the row matching a picture. Double-clicking a picture selects and
 * activates its tree node. Double-clicking a grid row opens the device's editor, then refreshes
 * the CPU node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;

using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CPUPageControl", Type = typeof(CPUPageControl))]
    public class CPUPageControl : UserControl, IAppUI
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel topFLP;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DeviceTypeColumn;
        private DataGridViewTextBoxColumn PositionColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        public CPUPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // All three labels are translated at the start, so LanguageHelper must be set. After
            // CloseUI it is null and this line would throw.
            string LocalIOText = LanguageHelper.Translate("${P700.GUI.CPU.LocalIO}");
            string CPUExtendedIOIText = LanguageHelper.Translate("${P700.GUI.CPU.CPUExtendedIOInterface}");
            string CPUModbusText = LanguageHelper.Translate("${P700.GUI.CPU.ModbusSlaveCommunicationInterface}");

            // Clearing first keeps repeated RenderUI calls from piling up pictures and rows.
            topFLP.Controls.Clear();
            dataGridView.Rows.Clear();

            CPUTreeNode cpuTreeNode = this.Tag as CPUTreeNode;
            if (cpuTreeNode != null)
            {
                #region 设备前视图
                PictureBox cpuPictureBox = new PictureBox();
                JToken LOCNodeJToken = cpuTreeNode.LOCNode.Tag as JToken;
                if (LOCNodeJToken != null)
                {
                    // OrderNumber 0 matches grid row 0, which is the local I/O row added below.
                    LOCNodeJToken["OrderNumber"] = 0;
                }
                cpuPictureBox.Tag = cpuTreeNode.LOCNode;
                // Each picture is 104x340. The top 300 px hold the module image and the band below
                // holds the bus line drawn at y=325.
                cpuPictureBox.Size = new System.Drawing.Size(104, 340);
                cpuPictureBox.Margin = new Padding(3, 3, 0, 3);

                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(104, 340);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.DrawImage(P700CPUResource.PU710, 0, 0, 104, 300);

                // Black pen, 5 px wide, used for every connector line in this method.
                System.Drawing.Pen redPen = new System.Drawing.Pen(System.Drawing.Color.Black);
                redPen.Width = 5;

                // When slaves exist, a stub drops from the module centre (x=52, y=300..325). The
                // line then runs right to the edge. It starts at x=50, inside the 5-px stub, so
                // the corner is joined.
                if (cpuTreeNode.SlaveHubNode.Nodes != null && cpuTreeNode.SlaveHubNode.Nodes.Count > 0)
                {
                    g.DrawLine(redPen, new System.Drawing.PointF(52f, 300f), new System.Drawing.PointF(52f, 325f));

                    g.DrawLine(redPen, new System.Drawing.PointF(50f, 325f), new System.Drawing.PointF(104, 325f));
                }
                g.Flush();
                g.Dispose();

                cpuPictureBox.Image = bitmap;
                cpuPictureBox.Click += SlaveDevicePictureBox_Click;
                cpuPictureBox.DoubleClick += SlaveDevicePictureBox_DoubleClick;

                topFLP.Controls.Add(cpuPictureBox);
                // The local row is added only when LOCNode carries a JToken. Otherwise every
                // slave's OrderNumber points one row past its real grid row.
                if (LOCNodeJToken != null)
                {
                    // CPU|IOC|IO Ports|Description
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    dataGridViewRow.Tag = cpuTreeNode.LOCNode;

                    DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                    cell0.Value = LocalIOText;
                    dataGridViewRow.Cells.Insert(0, cell0);

                    DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                    cell1.Value = "IOC";
                    dataGridViewRow.Cells.Insert(1, cell1);

                    DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                    cell2.Value = "0";
                    dataGridViewRow.Cells.Insert(2, cell2);

                    DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                    cell3.Value = CPUExtendedIOIText;
                    dataGridViewRow.Cells.Insert(3, cell3);

                    dataGridView.Rows.Add(dataGridViewRow);
                }
                #endregion

                // Skipped entirely when the slave hub has no children, leaving only the CPU
                // picture and its row.
                if (cpuTreeNode.SlaveHubNode.Nodes != null && cpuTreeNode.SlaveHubNode.Nodes.Count > 0)
                {
                    // This spacer is only a full-width bus line at y=325. It has zero left and
                    // right margins, so its line meets the CPU picture's line and the first
                    // slave's line.
                    PictureBox slaveHubLinePictureBox = new PictureBox();
                    slaveHubLinePictureBox.Size = new System.Drawing.Size(104, 340);
                    slaveHubLinePictureBox.Margin = new Padding(0, 3, 0, 3);
                    bitmap = new System.Drawing.Bitmap(104, 340);
                    g = System.Drawing.Graphics.FromImage(bitmap);
                    g.DrawLine(redPen, new System.Drawing.PointF(0f, 325f), new System.Drawing.PointF(104f, 325f));
                    g.Flush();
                    g.Dispose();
                    slaveHubLinePictureBox.Image = bitmap;
                    topFLP.Controls.Add(slaveHubLinePictureBox);

                    int count = cpuTreeNode.SlaveHubNode.Nodes.Count;
                    // countMinus is the index of the last slave, which is the only one whose line
                    // does not continue to the right edge.
                    int countMinus = count - 1;

                    for (int index = 0; index < count; index++)
                    {
                        TreeNode node = cpuTreeNode.SlaveHubNode.Nodes[index];

                        JToken nodeJToken = node.Tag as JToken;
                        string deviceType = null;
                        if (nodeJToken != null)
                        {
                            deviceType = nodeJToken.Value<string>("DeviceType");
                            // For example, the third slave (index 2) gets OrderNumber 3. That
                            // equals its grid row only if the local row and both earlier slave
                            // rows were all added.
                            nodeJToken["OrderNumber"] = index + 1;
                        }

                        #region 设备前视图

                        PictureBox slavePictureBox = new PictureBox();
                        slavePictureBox.Tag = node;
                        slavePictureBox.Size = new System.Drawing.Size(104, 340);

                        //创建bitmap的图像
                        bitmap = new System.Drawing.Bitmap(104, 340);

                        //创建与图像相关的graphics类型
                        g = System.Drawing.Graphics.FromImage(bitmap);

                        // DeviceType "4" draws the CM710 image. "3", any other value, and a
                        // missing type all draw the CI710 image.
                        if (deviceType == "3")
                        {
                            g.DrawImage(P700CPUResource.CI710, 0, 0, 104, 300);
                        }
                        else if (deviceType == "4")
                        {
                            g.DrawImage(P700CPUResource.CM710, 0, 0, 104, 300);
                        }
                        else
                        {
                            g.DrawImage(P700CPUResource.CI710, 0, 0, 104, 300);
                        }

                        // Every slave draws the left half of the bus and a stub up to its module,
                        // forming a junction at x=52.
                        g.DrawLine(redPen, new System.Drawing.PointF(0f, 325f), new System.Drawing.PointF(55f, 325f));
                        g.DrawLine(redPen, new System.Drawing.PointF(52f, 300f), new System.Drawing.PointF(52f, 325f));

                        // Slaves that are not last carry the bus on to the right edge and use a
                        // zero right margin, so the line meets the next picture. The last slave
                        // stops at its centre and keeps a 3-px right margin.
                        if (index < countMinus)
                        {
                            slavePictureBox.Margin = new Padding(0, 3, 0, 3);
                            g.DrawLine(redPen, new System.Drawing.PointF(52f, 325f), new System.Drawing.PointF(104f, 325f));
                        }
                        else
                        {
                            slavePictureBox.Margin = new Padding(0, 3, 3, 3);
                        }

                        g.Flush();
                        g.Dispose();

                        slavePictureBox.Image = bitmap;
                        slavePictureBox.Click += SlaveDevicePictureBox_Click;
                        slavePictureBox.DoubleClick += SlaveDevicePictureBox_DoubleClick;

                        topFLP.Controls.Add(slavePictureBox);
                        #endregion

                        #region 设备信息列表
                        
                        if (nodeJToken != null)
                        {
                            //Name|Device Type|Position|Description
                            DataGridViewRow dataGridViewRow = new DataGridViewRow();
                            // The row keeps its tree node so dataGridView_CellDoubleClick can find
                            // the device to edit.
                            dataGridViewRow.Tag = node;

                            DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                            // Missing keys give null cell values, which leaves the cell blank.
                            cell0.Value = nodeJToken.Value<string>("Name");
                            dataGridViewRow.Cells.Insert(0, cell0);

                            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                            cell1.Value = nodeJToken.Value<string>("DeviceTypeName");
                            dataGridViewRow.Cells.Insert(1, cell1);

                            DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                            cell2.Value = nodeJToken.Value<string>("PositionName");
                            dataGridViewRow.Cells.Insert(2, cell2);

                            DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                            cell3.Value = CPUModbusText;
                            dataGridViewRow.Cells.Insert(3, cell3);

                            dataGridView.Rows.Add(dataGridViewRow);
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Selects the grid row whose index equals the clicked device's OrderNumber. The count
        /// check keeps an out-of-range number from indexing past the rows.
        /// </summary>
        private void SlaveDevicePictureBox_Click(object sender, EventArgs e)
        {
            PictureBox currPictureBox = sender as PictureBox;
            if (currPictureBox != null)
            {
                TreeNode node = currPictureBox.Tag as TreeNode;
                if (node != null)
                {
                    JToken nodeJToken = node.Tag as JToken;
                    if (nodeJToken != null)
                    {
                        int orderNumber = nodeJToken.Value<int>("OrderNumber");
                        if (dataGridView.Rows.Count > orderNumber)
                        {
                            dataGridView.CurrentCell = dataGridView.Rows[orderNumber].Cells[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only tags that are TRTreeNode react. The node is selected in its TreeView when it
        /// belongs to one, and OnClick is called either way.
        /// </summary>
        private void SlaveDevicePictureBox_DoubleClick(object sender, EventArgs e)
        {
            PictureBox currPictureBox = sender as PictureBox;
            if (currPictureBox != null)
            {
                TRTreeNode node = currPictureBox.Tag as TRTreeNode;
                if (node != null)
                {
                    TreeView treeView = node.TreeView;
                    if (treeView != null)
                    {
                        treeView.SelectedNode = node;
                    }
                    node.OnClick();
                }
            }
        }

        public void CloseUI()
        {
            this.LanguageHelper = null;
            // Clearing Tag means a later RenderUI draws nothing until a new CPUTreeNode is
            // assigned.
            this.Tag = null;
        }

        /// <summary>
        /// Column-header double-clicks report RowIndex -1, which the range check rejects.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count)
            {
                DataGridViewRow currRow = dataGridView.Rows[e.RowIndex];
                if (currRow != null)
                {
                    TreeNode node = currRow.Tag as TreeNode;
                    if (node != null)
                    {
                        JToken nodeJToken = node.Tag as JToken;
                        if (nodeJToken != null)
                        {
                            string deviceType = nodeJToken.Value<string>("DeviceType");
                            if(deviceType != null)
                            {
                                // The editor is chosen by DeviceType. "3" opens CI710, "4" opens
                                // CM710, and "6" opens Modbus, each only when the node is that
                                // matching tree node type. Any other type skips the edit.
                                if (deviceType == "3")
                                {
                                    CI710SlaveDeviceTreeNode ci710SlaveDeviceTreeNode = node as CI710SlaveDeviceTreeNode;
                                    if (ci710SlaveDeviceTreeNode != null)
                                    {
                                        ci710SlaveDeviceTreeNode.Edit();
                                    }
                                }
                                else if (deviceType == "4")
                                {
                                    CM710SlaveDeviceTreeNode cm710SlaveDeviceTreeNode = node as CM710SlaveDeviceTreeNode;
                                    if (cm710SlaveDeviceTreeNode != null)
                                    {
                                        cm710SlaveDeviceTreeNode.Edit();
                                    }
                                }
                                else if (deviceType == "6")
                                {
                                    ModBusSlaveDeviceTreeNode modBusSlaveDeviceTreeNode = node as ModBusSlaveDeviceTreeNode;
                                    if (modBusSlaveDeviceTreeNode != null)
                                    {
                                        modBusSlaveDeviceTreeNode.Edit();
                                    }
                                }

                                // This runs for every non-null DeviceType, even when no editor was
                                // opened. It reloads the slave list and re-activates the CPU node
                                // so any changes are picked up.
                                CPUTreeNode cPUTreeNode = this.Tag as CPUTreeNode;
                                if (cPUTreeNode != null)
                                {
                                    cPUTreeNode.RefreshSlaveDeviceList();
                                    cPUTreeNode.OnClick();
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPUPageControl));
            this.topFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // topFLP
            // 
            resources.ApplyResources(this.topFLP, "topFLP");
            this.topFLP.Name = "topFLP";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DeviceTypeColumn,
            this.PositionColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceTypeColumn
            // 
            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PositionColumn
            // 
            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            this.PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CPUPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.topFLP);
            this.Name = "CPUPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Shows the details of one CPU device. RenderUI reads the JSON token held by the CPUTreeNode
 * stored in the control's Tag, puts a device picture in the top panel and adds one six-cell row to
 * the grid. Clicking the picture selects that row. Double-clicking the picture selects the node in
 * its tree and calls its OnClick. Double-clicking any grid cell calls the node's Edit and then
 * rewrites some cells from the node's token. Tag and LanguageHelper must be set before RenderUI or
 * the grid double-click runs, and CloseUI clears both.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ResourcePageControl", Type = typeof(ResourcePageControl))]
    public partial class ResourcePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Translates the Yes/No labels used for the two boolean columns, both when rendering and
        /// when refreshing after an edit.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public ResourcePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            string Yes = LanguageHelper.Translate("${P700.GUI.Resource.Yes}");
            string No = LanguageHelper.Translate("${P700.GUI.Resource.No}");

            // Clearing first lets RenderUI run again without stacking extra pictures or rows.
            topFLP.Controls.Clear();
            dataGridView.Rows.Clear();

            // If Tag is not a CPUTreeNode, or the node's Tag is not a JToken, the page stays empty
            // after the clear.
            CPUTreeNode node = Tag as CPUTreeNode;
            if (node != null)
            {
                JToken jDev = node.Tag as JToken;
                if (jDev != null)
                {
                    string type = jDev.Value<string>("DeviceType");

                    PictureBox devPB = new PictureBox();
                    devPB.Size = new System.Drawing.Size(104, 300);
                    // Only PU710 and PU730 get an image, and both use the PU710 picture. Any other
                    // type shows an empty 104x300 box that still takes clicks.
                    if ((type == "PU710") || (type == "PU730"))
                    {
                        devPB.Image = P700.P700HardwareResource.PU710;
                    }

                    devPB.Click += new System.EventHandler(this.DevicePictureBox_Click);
                    devPB.DoubleClick += new System.EventHandler(this.DevicePictureBox_DoubleClick);

                    topFLP.Controls.Add(devPB);

                    // Insert indices 0 to 5 follow the designer's column order: Name, DeviceType,
                    // Redundance, OPCUAPort, OPCUAEnable, Description.
                    DataGridViewRow row = new DataGridViewRow();

                    DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
                    cellName.Value = jDev.Value<string>("Name");
                    row.Cells.Insert(0, cellName);

                    DataGridViewTextBoxCell cellType = new DataGridViewTextBoxCell();
                    cellType.Value = type;
                    row.Cells.Insert(1, cellType);

                    DataGridViewTextBoxCell cellRD = new DataGridViewTextBoxCell();
                    cellRD.Value = jDev.Value<bool>("Redundance") ? Yes : No;
                    row.Cells.Insert(2, cellRD);

                    DataGridViewTextBoxCell cellPort = new DataGridViewTextBoxCell();
                    cellPort.Value = jDev.Value<string>("OPCUAPort");
                    row.Cells.Insert(3, cellPort);

                    DataGridViewTextBoxCell cellEnable = new DataGridViewTextBoxCell();
                    cellEnable.Value = jDev.Value<bool>("OPCUAEnable") ? Yes : No;
                    row.Cells.Insert(4, cellEnable);

                    DataGridViewTextBoxCell cellDesc = new DataGridViewTextBoxCell();
                    cellDesc.Value = jDev.Value<string>("Description");
                    row.Cells.Insert(5, cellDesc);

                    dataGridView.Rows.Add(row);
                }
            }
        }

        private void DevicePictureBox_DoubleClick(object sender, EventArgs e)
        {
            CPUTreeNode node = Tag as CPUTreeNode;
            if (node != null)
            {
                TreeView tree = node.TreeView;
                if (tree != null)
                {
                    // Selecting the node in its tree first keeps the tree's selection matching the
                    // node whose OnClick runs next.
                    tree.SelectedNode = node;
                }
                node.OnClick();
            }
        }

        private void DevicePictureBox_Click(object sender, EventArgs e)
        {
            if (dataGridView.Rows.Count > 0)
            {
                // RenderUI adds at most one row, so row 0 is the device. With FullRowSelect,
                // setting its first cell highlights the whole row.
                dataGridView.CurrentCell = dataGridView.Rows[0].Cells[0];
            }
        }

        public void CloseUI()
        {
            LanguageHelper = null;
            Tag = null;
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            string Yes = LanguageHelper.Translate("${P700.GUI.Resource.Yes}");
            string No = LanguageHelper.Translate("${P700.GUI.Resource.No}");

            CPUTreeNode node = Tag as CPUTreeNode;
            if (node != null)
            {
                // Edit runs before the cells are read, so they pick up the token's values after
                // editing. Which cell was clicked is ignored. Only name, redundancy and OPC UA
                // enable are rewritten, so type, port and description keep their rendered values
                // until RenderUI runs again.
                node.Edit();
                DataGridViewRow row = dataGridView.Rows.Count > 0 ? dataGridView.Rows[0] : null;
                if (row != null)
                {
                    JToken jData = node.Tag as JToken;
                    if (jData != null)
                    {
                        DataGridViewTextBoxCell cellName = row.Cells[0] as DataGridViewTextBoxCell;
                        if (cellName != null)
                        {
                            cellName.Value = jData.Value<string>("Name");
                        }

                        DataGridViewTextBoxCell cellRD = row.Cells[2] as DataGridViewTextBoxCell;
                        if (cellRD != null)
                        {
                            cellRD.Value = jData.Value<bool>("Redundance") ? Yes : No;
                        }

                        DataGridViewTextBoxCell cellEnable = row.Cells[4] as DataGridViewTextBoxCell;
                        if (cellEnable != null)
                        {
                            cellEnable.Value = jData.Value<bool>("OPCUAEnable") ? Yes : No;
                        }
                    }
                }
            }
        }
    }
}

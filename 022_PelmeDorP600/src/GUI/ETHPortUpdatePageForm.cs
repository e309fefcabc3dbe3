/*
 * Edits the Ethernet ports of one controller in a modal grid. On Load it fetches the port list for
 * the controller token in Tag and shows one row per port: name, IP address, active flag and
 * description, with each row keeping its port token in Tag. Save validates every row, builds a
 * JSON array keyed by port Id and sends it to the business endpoint, closing only on success.
 * Closing the form drops the service references. ShieldEvent keeps Save from acting while the grid
 * is being filled or a save is running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ETHPortUpdatePageForm", Type = typeof(ETHPortUpdatePageForm))]
    public class ETHPortUpdatePageForm : Form, IAppUI
    {
        /// <summary>
        /// Both services are set from outside this class and set to null by CloseUI when the form
        /// closes.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        //-----------------------------------------------------
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        //-----------------------------------------------------
        bool ShieldEvent = false;
        /// <summary>
        /// Both texts are translated in RenderUI only after a non-empty port list arrives; Save
        /// needs at least one row, so they are loaded before any use.
        /// </summary>
        string IPAddressErrorText = null;
        string ErrorText = null;
        //-----------------------------------------------------
        #region IAppUI
        public void RenderUI()
        {
            // Raising ShieldEvent makes Save do nothing until the grid is filled; suspending
            // layout lets the rows be laid out once at the end.
            ShieldEvent = true;
            dataGridView.SuspendLayout();

            // Every early exit jumps to the label below, so layout is resumed and the flag
            // cleared.
            if (!(this.Tag is JToken deviceJToken)) goto __exitRenderUI;

            string controllerId = deviceJToken.Value<string>("Id");

            // Rows are cleared before the request, so a failed or empty result leaves an empty
            // grid.
            dataGridView.Rows.Clear();

            log.Debug("调用数据库模块获取网络端口列表");

            JArray portJArray = null;

            // The list is read after Request returns, which relies on the Success callback having
            // run by then.
            ServerClient.CreateRequest("/ETH/GetPortList", controllerId)
                .Success(portListObject =>
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取网络端口列表");
                })
                .Request();

            if (portJArray == null) goto __exitRenderUI;
            if (portJArray.Count < 1) goto __exitRenderUI;

            foreach (JToken portJToken in portJArray)
            {
                // Cells are inserted at indexes 0 to 3 in column order; CheckRow reads the
                // address, active and description cells back by those same indexes.
                DataGridViewRow row = new DataGridViewRow();
                // The port token stays on the row so CheckRow can recover the port Id, which no
                // column shows.
                row.Tag = portJToken;

                string nameString = portJToken.Value<string>("Name");
                string iPAddressString = portJToken.Value<string>("IPAddress");
                bool activeBool = portJToken.Value<bool>("Active");
                string descriptionString = portJToken.Value<string>("Description");

                DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = nameString;
                row.Cells.Insert(0, nameCell );

                DataGridViewIPAddressBoxCell iPAddressCell = new DataGridViewIPAddressBoxCell();
                iPAddressCell.Value = iPAddressString;
                row.Cells.Insert(1, iPAddressCell );

                DataGridViewRadioButtonCell activeCell = new DataGridViewRadioButtonCell();
                activeCell.Checked = activeBool;
                row.Cells.Insert(2, activeCell );

                DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                descriptionCell.Value = descriptionString;
                row.Cells.Insert(3, descriptionCell);

                dataGridView.Rows.Add(row);
            }

            IPAddressErrorText = LanguageHelper.Translate("${P600.GUI.ETH.IPAddressError}");
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");

            __exitRenderUI:;

            dataGridView.ResumeLayout(true);
            ShieldEvent = false;
        }

        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
        }
        #endregion
        //-----------------------------------------------------
        public ETHPortUpdatePageForm()
        {
            InitializeComponent();
        }
        //-----------------------------------------------------
        JToken CheckRow(DataGridViewRow row )
        {

            JToken rowJToken = null;

            // CheckRow returns null both for rows it cannot use and for invalid input;
            // CheckPortList treats any null as failure.
            if (row == null) goto __exitCheckRow;
            if (row.IsNewRow) goto __exitCheckRow;

            JToken portJToken = row.Tag as JToken;
            if (portJToken == null) goto __exitCheckRow;

            string portId = portJToken.Value<string>("Id");

            string iPAddrextString = null;
            bool activeBool = false;
            string descriptionString = null;

            // Each cell is cast to its expected type; if a cast fails, the field keeps its default
            // of null or false instead of throwing.
            DataGridViewIPAddressBoxCell iPAddrextCell = row.Cells[1] as DataGridViewIPAddressBoxCell;
            if (iPAddrextCell != null)
            {
                iPAddrextString = iPAddrextCell.Value as string;
            }

            DataGridViewRadioButtonCell activeCell = row.Cells[2] as DataGridViewRadioButtonCell;
            if (activeCell != null)
            {
                activeBool = activeCell.Checked;
            }

            DataGridViewTextBoxCell descriptionCell = row.Cells[3] as DataGridViewTextBoxCell;
            if (descriptionCell != null)
            {
                descriptionString = descriptionCell.Value as string;
            }

            // An empty or missing address skips validation and is sent as it is.
            if (!string.IsNullOrEmpty(iPAddrextString))
            {

                string pattern = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                Regex rg = new Regex(pattern);

                if (!rg.IsMatch(iPAddrextString))
                {
                    // The translated error text is used as a format string, with the rejected
                    // address as its first argument.
                    string messageString = string.Format(IPAddressErrorText, iPAddrextString);

                    MessageBox.Show(
                        this,
                        messageString,
                        ErrorText,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // After the message the method returns null, which stops the whole save.
                    goto __exitCheckRow;
                }
            }

            // Each entry carries PortId from the row's token plus the three editable values; the
            // read-only Name column is not sent.
            rowJToken = new JObject();

            rowJToken["PortId"] = portId;
            rowJToken["IPAddress"] = iPAddrextString;
            rowJToken["Active"] = activeBool;
            rowJToken["Description"] = descriptionString;


            __exitCheckRow:;


            return rowJToken;
        }
        /// <summary>
        /// Walks the rows in order and stops at the first one CheckRow rejects, so at most one
        /// error message appears per save; null means failure or no rows, otherwise there is one
        /// entry per row.
        /// </summary>
        JArray CheckPortList()
        {
            JArray portListJArray = new JArray();

            bool goodBool = true;

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.IsNewRow) continue;

                JToken rowJToken = CheckRow(row);
                if( rowJToken == null)
                {
                    goodBool = false;
                    break;
                }

                portListJArray.Add( rowJToken);
            }

            if (goodBool)
            {
                if (portListJArray.Count > 0) {
                    return portListJArray;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        //-----------------------------------------------------
        private void ETHPortPageForm_Load(object sender, EventArgs e)
        {
            // Loading runs RenderUI, so Tag must be set before ShowDialog, as CPUTreeNode does.
            RenderUI();
        }

        private void ETHPortPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing, including after a successful save, nulls the services, so this instance
            // cannot load again until they are set anew.
            CloseUI();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Save needs the controller token and at least one row; if either is missing, or a
                // row is invalid, it returns without sending.
                if (!(this.Tag is JToken deviceJToken)) goto __exitsaveBtn_Click;

                int rowCount = dataGridView.Rows.Count;
                if (rowCount < 1) goto __exitsaveBtn_Click;

                JArray portListJArray = CheckPortList();
                if (portListJArray == null) goto __exitsaveBtn_Click;
                if (portListJArray.Count < 1) goto __exitsaveBtn_Click;

                log.Debug("调用业务模块修改网络端口列表");

                // Only the checked list is sent; the dialog closes only when the request succeeds,
                // and a failure is shown to the user so the edits stay open for another try.
                bool savedBool = false;
                ServerClient.CreateRequest("/Business/ETH/UpdatePortList", portListJArray)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改网络端口列表");
                        savedBool = true;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改网络端口列表");
                        MessageBox.Show(
                            this,
                            ex.Message,
                            ErrorText,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    })
                    .Request();

                if (savedBool) this.Close();
                __exitsaveBtn_Click:;
                ShieldEvent = false;
            }

        }
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Numbers each row in its header, starting at 1: row index 0 is drawn as 1, centred in
            // a rectangle as wide as the header column and as tall as the row.
            DataGridView datagridview = sender as DataGridView;

            string index = (e.RowIndex + 1).ToString();

            StringFormat centerFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, datagridview.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(index, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }
        //-----------------------------------------------------
        #region Designer
        private IContainer components = null;

        private DataGridView dataGridView;
        private Panel buttonPanel;
        private Button saveBtn;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewIPAddressBoxColumn IPAddressColumn;
        /// <summary>
        /// ApplayColumn holds the active flag; RenderUI and CheckRow address it as cell index 2.
        /// </summary>
        private DataGridViewRadioButtonColumn ApplayColumn;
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
        /// Builds the grid with user adding, deleting and resizing of rows turned off, a read-only
        /// frozen Name column and a fill-width Description column, and wires Load, FormClosing,
        /// Save and row painting to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ETHPortUpdatePageForm));
            this.dataGridView = new DataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.IPAddressColumn = new DataGridViewIPAddressBoxColumn();
            this.ApplayColumn = new DataGridViewRadioButtonColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            this.buttonPanel = new Panel();
            this.saveBtn = new Button();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.NameColumn,
                this.IPAddressColumn,
                this.ApplayColumn,
                this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // IPAddressColumn
            // 
            resources.ApplyResources(this.IPAddressColumn, "IPAddressColumn");
            this.IPAddressColumn.Name = "IPAddressColumn";
            // 
            // ApplayColumn
            // 
            resources.ApplyResources(this.ApplayColumn, "ApplayColumn");
            this.ApplayColumn.Name = "ApplayColumn";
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
            // ETHPortUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ETHPortUpdatePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.ETHPortPageForm_FormClosing);
            this.Load += new EventHandler(this.ETHPortPageForm_Load);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Edits the expansion modules of one device across 15 grid rows, each row's Tag holding a
 * ChannelGroupContainer. Load fetches the module type names for the combo boxes, builds the rows,
 * and fills them from the device JSON in Tag (IOC.ModuleList, keyed by 1-based PositionName).
 * Picking a type fetches that module's JSON as the row's user pick. Scan IO reads the device's
 * modules on a worker thread and marshals Compare back to refresh type and state cells. Save
 * rebuilds ModuleList from each row's DisplayMember and sends the whole device JSON. ShieldEvent
 * keeps code-made cell writes from being treated as user edits.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [Mimevan.Tools.UI.Local.AppUIAttribute(
            Names = new string[] { "ChannelGroupForm" },
            Types = new Type[] { typeof(ChannelGroupForm) })]
    public partial class ChannelGroupForm : Form, Mimevan.Tools.UI.Local.IAppUI, ISytavikEditingForm
    {
        // Must be set before Load: rows built then get plain text type cells instead of combo
        // boxes, and every panel receives the flag.
        private bool __ReadOnly;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return __ReadOnly; }
            set { __ReadOnly = value; }
        }

        // Both are read by Load and the button handlers; CloseUI sets them to null.
        [Mimevan.Tools.App.Local.AppResourceAttribute]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [Mimevan.Tools.App.Local.AppResourceAttribute]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        // Intentionally empty; the form fills itself in Load.
        public void RenderUI()
        {
        }

        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
        }

        // Lets a caller mark the form as edited by enabling Save.
        public void OnChanged()
        {
            saveBtn.Enabled = true;
        }

        static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        // True while code writes grid cells or saves, so CellValueChanged skips those writes and
        // saveBtn_Click skips a re-entry.
        private bool ShieldEvent;

        public ChannelGroupForm()
        {
            // Set before InitializeComponent so cell events raised while the grid is built are
            // ignored.
            ShieldEvent = true;
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first module cell edited would
            // otherwise make it on binding its list, and the grid, rebinding, would commit the cell blank.
            BindingContext = new BindingContext();
            ShieldEvent = false;
        }

        // Chooses a panel by the displayed module's ModuleTypeName: "AI710" gets the AI710 panel,
        // any other type gets the default panel, and a row with no module leaves the content area
        // empty. The chosen panel is rendered with the module JSON and docked to fill.
        private void ShowChannelList(DataGridViewRow param)
        {
            ChannelGroupContainer default_ChannelGroupContainer = param.Tag as ChannelGroupContainer;
            JToken default_JToken = default_ChannelGroupContainer.DisplayMember;
            UserControl localUserControl = null;
            if (default_JToken != null)
            {
                string value = default_JToken.Value<string>("ModuleTypeName");
                if (value == "AI710")
                {
                    localUserControl = default_ChannelGroupContainer.AI710ChannelListPanel as UserControl;
                }
                else
                {
                    localUserControl = default_ChannelGroupContainer.DefaultChannelListPanel as UserControl;
                }
            }
            channlContentPanel.SuspendLayout();
            // Clear only detaches the previous row's panel; each row keeps its panels for reuse,
            // and they are closed in FormClosing.
            channlContentPanel.Controls.Clear();
            if (localUserControl != null)
            {
                localUserControl.SuspendLayout();
                IChannelListEditingControl editingControl = localUserControl as IChannelListEditingControl;
                if (editingControl != null)
                {
                    // Called on every show, so the panel reflects the row's current display
                    // member.
                    editingControl.RenderUI(default_JToken);
                }
                localUserControl.Left = 0;
                localUserControl.Top = 0;
                localUserControl.Dock = DockStyle.Fill;
                channlContentPanel.Controls.Add(localUserControl);
                localUserControl.ResumeLayout(true);
            }
            channlContentPanel.ResumeLayout(true);
        }

        // Runs after a scan. Rewrites each row's type and state cells from its container: rows
        // with no module show the translated Empty text and a blank state. It then re-shows the
        // current row's panel. Shielded so the type writes do not trigger a fetch in
        // CellValueChanged.
        private void Compare()
        {
            ShieldEvent = true;
            string empty_string = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.Empty}");
            foreach (DataGridViewRow datagridrow in dataGridView.Rows)
            {
                ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                var displayMember = default_ChannelGroupContainer.DisplayMember;
                if (displayMember != null)
                {
                    // Cells[1] is the type column and Cells[2] the state column, matching the
                    // insert order in Load.
                    DataGridViewCell datagridview_typecell = datagridrow.Cells[1];
                    datagridview_typecell.Value = displayMember.Value<string>("ModuleTypeName");
                    DataGridViewTextBoxCell datagridview_statecell = datagridrow.Cells[2] as DataGridViewTextBoxCell;
                    datagridview_statecell.Value = default_ChannelGroupContainer.GetState();
                }
                else
                {
                    DataGridViewCell datagridview_typecell = datagridrow.Cells[1];
                    datagridview_typecell.Value = empty_string;
                    DataGridViewTextBoxCell datagridview_statecell = datagridrow.Cells[2] as DataGridViewTextBoxCell;
                    datagridview_statecell.Value = null;
                }
            }
            DataGridViewRow selectedRow = dataGridView.CurrentRow;
            if (selectedRow != null)
            {
                ShowChannelList(selectedRow);
            }
            ShieldEvent = false;
        }

        private void ChannelGroupForm_Load(object sender, EventArgs e)
        {
            // Pushed here and popped in FormClosing.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

            ShieldEvent = true;
            string empty_string = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.Empty}");
            string configured_string = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.Configured}");
            log.Debug("调用硬件模块加载扩展模块列表");
            List<string> groupList = null;
            // groupList is read right after Request returns. It stays null if Success has not set
            // it or the reply is an empty array, and then the combo boxes get no items.
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList", null)
                .Success((object groupListObject) =>
                {
                    log.Debug("硬件模块成功加载扩展模块列表");
                    JArray jarray = groupListObject as JArray;
                    if (jarray != null && jarray.Count > 0)
                    {
                        groupList = jarray.ToObject<List<string>>();
                    }
                })
                .Error((Exception ex) => {
                    log.Error(ex, "硬件模块未能成功加载扩展模块列表");
                })
                .Request();
            // The Empty entry comes first so a row can be cleared. The column and each row's cell
            // get the same list.
            if (groupList != null && groupList.Count > 0)
            {
                var comboBoxColumn = dataGridView.Columns[1] as DataGridViewComboBoxColumn;
                if (comboBoxColumn != null)
                {
                    comboBoxColumn.Items.Add(empty_string);
                    comboBoxColumn.Items.AddRange(groupList.ToArray());
                }
            }
            // Fixed 15 slots; row index i shows position i+1.
            for (int i = 0; i < 15; i++)
            {
                DataGridViewRow datagridrow = new DataGridViewRow();
                ChannelGroupContainer default_ChannelGroupContainer = new ChannelGroupContainer();
                // Each row gets its own pair of panels from the session, both given the form's
                // ReadOnly flag.
                DefaultChannelListPanel localDefaultChannelListPanel = AppSession.GetAppBean("DefaultChannelListPanel").GetValue<DefaultChannelListPanel>();
                AI710ChannelListPanel localAI710ChannelListPanel = AppSession.GetAppBean("AI710ChannelListPanel").GetValue<AI710ChannelListPanel>();
                localDefaultChannelListPanel.ReadOnly = ReadOnly;
                localAI710ChannelListPanel.ReadOnly = ReadOnly;
                default_ChannelGroupContainer.DefaultChannelListPanel = localDefaultChannelListPanel;
                default_ChannelGroupContainer.AI710ChannelListPanel = localAI710ChannelListPanel;
                datagridrow.Tag = default_ChannelGroupContainer;

                DataGridViewTextBoxCell datagridview_postioncell = new DataGridViewTextBoxCell();
                datagridview_postioncell.Value = (i + 1).ToString();
                datagridrow.Cells.Insert(0, datagridview_postioncell);
                datagridview_postioncell.ReadOnly = true;

                DataGridViewCell datagridview_typecell = null;
                if (ReadOnly)
                {
                    datagridview_typecell = new DataGridViewTextBoxCell();
                    datagridview_typecell.Value = empty_string;
                }
                else
                {
                    var combobox_typecell = new DataGridViewComboBoxCell();
                    if (groupList != null && groupList.Count > 0)
                    {
                        combobox_typecell.Items.Add(empty_string);
                        combobox_typecell.Items.AddRange(groupList.ToArray());
                    }
                    // The Empty text is the start value; it is among the cell's Items only when
                    // groupList was loaded.
                    combobox_typecell.Value = empty_string;
                    datagridview_typecell = combobox_typecell;
                }
                datagridrow.Cells.Insert(1, datagridview_typecell);
                if (ReadOnly)
                {
                    datagridview_typecell.ReadOnly = true;
                }

                var datagridview_statecell = new DataGridViewTextBoxCell();
                datagridrow.Cells.Insert(2, datagridview_statecell);
                datagridview_statecell.ReadOnly = true;

                dataGridView.Rows.Add(datagridrow);
            }

            // Tag should hold the device JSON before Load; without it, or without IOC.ModuleList,
            // every row stays Empty.
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                JToken iocJToken = deviceJToken["IOC"];
                if (iocJToken != null)
                {
                    JArray moduleListJArray = iocJToken["ModuleList"] as JArray;
                    if (moduleListJArray != null && moduleListJArray.Count > 0)
                    {
                        foreach (JToken channelGroupJToken in moduleListJArray)
                        {
                            // For example, PositionName 3 maps to row index 2.
                            int channelGroupIndex = channelGroupJToken.Value<int>("PositionName");
                            int position = channelGroupIndex - 1;
                            // Positions of zero or less, or past the last row, are skipped.
                            if (position < 0 || position >= dataGridView.Rows.Count)
                            {
                                continue;
                            }
                            DataGridViewRow datagridrow = dataGridView.Rows[position];
                            ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                            // User and Second are still null here, so this token becomes the row's
                            // DisplayMember. Its state reads Configured without any comparison.
                            default_ChannelGroupContainer.First = channelGroupJToken;
                            DataGridViewCell datagridview_typecell = datagridrow.Cells[1];
                            datagridview_typecell.Value = channelGroupJToken.Value<string>("ModuleTypeName");
                            DataGridViewTextBoxCell datagridview_statecell = datagridrow.Cells[2] as DataGridViewTextBoxCell;
                            datagridview_statecell.Value = configured_string;
                        }
                    }
                }
            }
            // Rows[0] exists because 15 rows were just added; the first row's panel is shown at
            // start.
            DataGridViewRow selectedRow = dataGridView.Rows[0];
            if (selectedRow != null)
            {
                ShowChannelList(selectedRow);
            }
            ShieldEvent = false;
        }

        private void ChannelGroupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every row's panels are closed before the form leaves the GUI stack.
            foreach (DataGridViewRow datagridrow in dataGridView.Rows)
            {
                ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                if (default_ChannelGroupContainer.DefaultChannelListPanel != null)
                {
                    default_ChannelGroupContainer.DefaultChannelListPanel.CloseUI();
                }
                if (default_ChannelGroupContainer.AI710ChannelListPanel != null)
                {
                    default_ChannelGroupContainer.AI710ChannelListPanel.CloseUI();
                }
            }
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report RowIndex -1.
            if (e.RowIndex < 0)
            {
                return;
            }
            DataGridViewRow selectedRow = dataGridView.Rows[e.RowIndex];
            if (selectedRow != null)
            {
                ShowChannelList(selectedRow);
            }
            channlContentPanel.ResumeLayout(true);
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            // Only the type column is handled; other columns just release the shield.
            if (e.ColumnIndex == 1)
            {
                string empty_string = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.Empty}");
                DataGridViewRow datagridrow = dataGridView.Rows[e.RowIndex];
                ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                DataGridViewComboBoxCell datagridview_typecell = datagridrow.Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
                string value = datagridview_typecell.Value.ToString();
                // Under Mono a list closed without a pick commits the name it shows: the row's module stays as it is.
                JToken rowModule = default_ChannelGroupContainer.DisplayMember;
                // For example, a row showing "AI710" that commits "AI710" again triggers no fetch
                // and leaves Save as it was. A row with no module compares against the Empty text.
                if (value == (rowModule == null ? empty_string : rowModule.Value<string>("ModuleTypeName")))
                {
                    ShieldEvent = false;
                    return;
                }
                if (value == empty_string)
                {
                    // A null pick also clears First and Second, so the row holds no module and
                    // Save leaves it out.
                    default_ChannelGroupContainer.User = null;
                }
                else
                {
                    log.Debug("调用硬件模块获取扩展模块");
                    JToken channelGroupJToken = null;
                    // Fetches the module JSON for the chosen type name. If no token comes back,
                    // the container is unchanged, but the state cell is still cleared and Save is
                    // enabled.
                    ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupByName", value)
                        .Success((object channelGroupObject) => {
                            log.Debug("硬件模块成功获取扩展模块");
                            channelGroupJToken = channelGroupObject as JToken;
                        })
                        .Error((Exception ex) => {
                            log.Error(ex, "硬件模块未能成功获取扩展模块");
                        })
                        .Request();
                    if (channelGroupJToken != null)
                    {
                        // Stores the 1-based row as text, e.g. row index 4 gives "5". Load reads
                        // PositionName back with Value<int>.
                        channelGroupJToken["PositionName"] = (e.RowIndex + 1).ToString();
                        default_ChannelGroupContainer.User = channelGroupJToken;
                    }
                }

                DataGridViewTextBoxCell datagridview_statecell = datagridrow.Cells[2] as DataGridViewTextBoxCell;
                // Blanked because the new pick has not been compared with a scan yet.
                datagridview_statecell.Value = "";
                ShowChannelList(datagridrow);
                saveBtn.Enabled = true;
            }

            ShieldEvent = false;
        }

        private void scanIOBtn_Click(object sender, EventArgs e)
        {
            // The device JSON supplies NetworkCardId and IPAddress for the scan request.
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                string networkCardId = deviceJToken.Value<string>("NetworkCardId");
                string ipAddress = deviceJToken.Value<string>("IPAddress");

                log.Debug("调用远程任务模块获取扩展模块列表");
                // The request runs on its own thread, which first takes its UI culture from the
                // "Language" service.
                new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));

                    JToken iocJToken = null;
                    JToken param = new JObject();
                    param["NetworkCardId"] = networkCardId;
                    param["IPAddress"] = ipAddress;
                    ServerClient.CreateRequest("/Remote/ChannelGroup/GetIOC", JObject.FromObject(param))
                        .Success((object iocObject) =>
                        {
                            log.Debug("远程任务模块成功获取扩展模块列表");
                            iocJToken = iocObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功获取扩展模块列表");
                        })
                        .Request();
                    if (iocJToken != null)
                    {
                        foreach (DataGridViewRow datagridrow in dataGridView.Rows)
                        {
                            ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                            // Every Second is cleared first, so slots missing from this scan fall
                            // back to User or First.
                            default_ChannelGroupContainer.Second = null;
                        }
                        JArray moduleListJArray = iocJToken["ModuleList"] as JArray;
                        if (moduleListJArray != null && moduleListJArray.Count > 0)
                        {
                            foreach (JToken channelGroupJToken in moduleListJArray)
                            {
                                int channelGroupIndex = channelGroupJToken.Value<int>("PositionName");
                                channelGroupIndex--;
                                // Positions outside 1 to 15 are ignored, as in Load.
                                if (channelGroupIndex < 0 || channelGroupIndex >= dataGridView.Rows.Count)
                                {
                                    continue;
                                }
                                DataGridViewRow datagridrow = dataGridView.Rows[channelGroupIndex];
                                ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                                default_ChannelGroupContainer.Second = channelGroupJToken;
                            }
                        }
                        try
                        {
                            // Compare touches the grid, so it runs on the UI thread via Invoke,
                            // and the worker waits until it finishes.
                            Invoke(new MethodInvoker(() =>
                            {
                                Compare();
                            }));
                        }
                        catch (InvalidOperationException)
                        {
                            // Closed meanwhile: disposed, or no handle is left to invoke on.
                        }
                    }
                }).Start();
            }
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Reset only closes the form; nothing is written back to Tag.
            Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            // Edits the device JSON in Tag in place. ModuleList is cleared and refilled in row
            // order with each row's DisplayMember, skipping empty rows, and Count is set to the
            // number added. For example, modules in rows 2 and 7 give two entries and a Count of
            // 2.
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                JToken iocJToken = deviceJToken["IOC"];
                if (iocJToken != null)
                {
                    JArray moduleListJArray = iocJToken["ModuleList"] as JArray;
                    // A missing ModuleList is created; when IOC itself is absent, nothing is
                    // rewritten, but the JSON is still sent.
                    if (moduleListJArray == null)
                    {
                        moduleListJArray = new JArray();
                        iocJToken["ModuleList"] = moduleListJArray;
                    }
                    moduleListJArray.Clear();
                    foreach (DataGridViewRow datagridrow in dataGridView.Rows)
                    {
                        ChannelGroupContainer default_ChannelGroupContainer = datagridrow.Tag as ChannelGroupContainer;
                        JToken displayJToken = default_ChannelGroupContainer.DisplayMember;
                        if (displayJToken != null)
                        {
                            moduleListJArray.Add(displayJToken);
                        }
                    }
                    iocJToken["Count"] = moduleListJArray.Count;
                }
            }

            log.Debug("调用远程任务模块修改扩展模块列表");
            // The whole device JSON is sent on a worker thread, and the outcome is only logged.
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));

                ServerClient.CreateRequest("/Remote/ChannelGroup/UpdateIOC", deviceJToken)
                    .Success((object _) =>
                    {
                        log.Debug("远程任务模块成功修改扩展模块列表");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功修改扩展模块列表");
                    })
                    .Request();
            }).Start();

            // Released as soon as the thread starts, not when the request finishes.
            ShieldEvent = false;
        }
    }
}

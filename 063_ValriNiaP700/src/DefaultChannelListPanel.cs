/*
 * Shows a module's channels in a three-column grid of name, channel type and description. RenderUI
 * stores its JToken in Tag and builds one row per ChannelList entry, asking the server client for
 * type data. In ReadOnly mode, one GetChannelType call per row fills a text cell; otherwise, one
 * GetChannelTypeList call per row fills a combo box. When the user picks a type, the cell handler
 * writes it back into that channel's token, fetches the new description and notifies the editor on
 * top of the GUI stack. ReadOnly and ServerClient must be set before RenderUI. ShieldEvent
 * separates code-made cell changes from user edits.
 */
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ValriNia.P700 {

    [AppUI(Names = new string[] { "DefaultChannelListPanel" }, Types = new Type[] { typeof(DefaultChannelListPanel) })]
    public partial class DefaultChannelListPanel : UserControl, IChannelListEditingControl, IAppUI {
        // True while the constructor, RenderUI or the handler itself change cells, so
        // CellValueChanged ignores those changes. The handler also sets it, so its own description
        // write does not re-enter it.
        private bool ShieldEvent = false;
        // Read only inside RenderUI, so a change takes effect at the next RenderUI call.
        private bool __ReadOnly = false;
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ShieldEvent stays true until the designer controls and the grid hooks are in place.
        public DefaultChannelListPanel() {
            ShieldEvent = true;
            InitializeComponent();
            // The panel's own binding context, made before any edit: under Mono the first type cell
            // edited would otherwise make it on binding its list, and the grid, rebinding, would
            // commit the cell with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;
            ShieldEvent = false;
        }
        public bool ReadOnly {
            get { return this.__ReadOnly; }
            set { this.__ReadOnly = value; }
        }
        // This overload does nothing; the grid is built only by RenderUI(JToken).
        public void RenderUI(){

        }
        // Tag is set first because the edit handler later reads Category and ModuleType from it.
        // The grid is cleared even when param is null, which leaves it empty.
        public void RenderUI(JToken param) {
            this.Tag = param;
            ShieldEvent = true;
            this.dataGridView.Rows.Clear();
            JToken childPropertyListPanelJToken = this.Tag as JToken;
            if (childPropertyListPanelJToken != null) {
                string category = childPropertyListPanelJToken.Value<string>("Category");
                string iOType = null;
                // Maps Category to the IO type sent with every type request: AI or DI gives the
                // input string, AO or DO gives the output string, and any other category leaves it
                // null.
                if (category == "AI" || category == "DI")
                    iOType = ChannelIOTypeEnum.InputTypeStr;
                else if (category == "AO" || category == "DO")
                    iOType = ChannelIOTypeEnum.OutputTypeStr;
                else {

                }
                string moduleType = childPropertyListPanelJToken.Value<string>("ModuleType");

                // A missing, non-array or empty ChannelList yields an empty grid.
                JArray channelListJArray = childPropertyListPanelJToken["ChannelList"] as JArray;
                if (channelListJArray != null && channelListJArray.Count > 0) {
                    foreach (JToken channelJToken in channelListJArray) {
                        //首先插入名称列
                        DataGridViewRow row = new DataGridViewRow();
                        // The row keeps the very token from param's ChannelList, so a type edit
                        // changes the caller's data in place.
                        row.Tag = channelJToken;
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = channelJToken.Value<string>("Name");
                        // Cells are inserted at 0, 1 and 2 to match the designer's Name,
                        // ChannelType and Description columns; the handler reads them by these
                        // indexes.
                        row.Cells.Insert(0, nameCell);
                        nameCell.ReadOnly = true;
                        //其次插入通道类型列
                        string text = null;
                        string channelTypeName = channelJToken.Value<string>("ChannelType");
                        DataGridViewCell channelTypeCell = null;
                        if (ReadOnly) {
                            DataGridViewTextBoxCell channelTypeTextBoxCell = new DataGridViewTextBoxCell();
                            channelTypeCell = channelTypeTextBoxCell;
                            #region 从T-LOCAL获取通道类型
                            log.Debug("调用配置模块获取通道类型");
                            JToken channelTypeJToken = null;
                            Dictionary<string, string> param2 = new Dictionary<string, string>();
                            param2.Add("ModuleType", moduleType);
                            param2.Add("IOType", iOType);
                            param2.Add("ChannelType", channelTypeName);
                            // The result is read right after Request returns. If Success has not
                            // run by then, or Error ran instead, the type and description cells
                            // stay empty.
                            ServerClient.CreateRequest(@"/ChannelType/GetChannelType", JObject.FromObject(param2))
                                .Success((object channelTypeObject) => {
                                    log.Debug("配置模块成功获取通道类型");
                                    channelTypeJToken = channelTypeObject as JToken;
                                })
                                .Error((ex) => {
                                    log.Error(ex, "配置模块未能成功获取通道类型");
                                }).Request();
                            if (channelTypeJToken != null) {
                                text = channelTypeJToken.Value<string>("Description");
                                channelTypeTextBoxCell.Value = channelTypeJToken.Value<string>("Name");
                            }
                            #endregion
                        } else {
                            // DisplayMember and ValueMember name columns of the DataTable built
                            // below.
                            DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
                            comboBoxCell.DisplayMember = "Name";//需要赋值数据源
                            comboBoxCell.ValueMember = "Value";//需要赋值数据源
                            #region 从T-LOCAL获取通道类型列表
                            log.Debug("调用配置模块获取通道类型列表");
                            JArray channelTypeJArray = null;
                            Dictionary<string, string> param3 = new Dictionary<string, string>();
                            param3.Add("ModuleType", moduleType);
                            param3.Add("IOType", iOType);
                            param3.Add("ChannelType", channelTypeName);
                            ServerClient.CreateRequest(@"/ChannelType/GetChannelTypeList", JObject.FromObject(param3))
                                .Success((object channelTypeListObject) => {
                                    log.Debug("配置模块成功获取通道类型列表");
                                    channelTypeJArray = channelTypeListObject as JArray;
                                })
                                .Error((ex) => {
                                    log.Error(ex, "配置模块未能成功获取通道类型列表");
                                })
                                .Request();
                            // When the server returns nothing, the combo box gets no data source
                            // and has no items to choose from.
                            if (channelTypeJArray != null && channelTypeJArray.Count > 0) {
                                DataTable comboBoxDataTable = new DataTable();
                                comboBoxDataTable.Columns.Add("Name");
                                comboBoxDataTable.Columns.Add("Value");
                                comboBoxDataTable.Columns.Add("Description");
                                foreach (JToken channelTypeJToken in channelTypeJArray) {
                                    DataRow row3 = comboBoxDataTable.NewRow();
                                    row3["Name"] = channelTypeJToken.Value<string>("Name");
                                    string typeName = channelTypeJToken.Value<string>("Value");
                                    string description = channelTypeJToken.Value<string>("Description");
                                    row3["Value"] = typeName;
                                    row3["Description"] = description;
                                    // The description column shows the entry whose Value matches
                                    // the channel's stored ChannelType. For entries with Values A
                                    // and B and a channel typed B, the row shows B's description;
                                    // with no match, it stays empty.
                                    if (typeName == channelTypeName)
                                        text = description;
                                    comboBoxDataTable.Rows.Add(row3);
                                }
                                comboBoxCell.DataSource = comboBoxDataTable;
                            }
                            // Set after the data source so the value can match a ValueMember
                            // entry (under Mono, that entry's Name).
                            comboBoxCell.Value = comboBoxCell.ValueFor(channelTypeName);
                            #endregion
                            channelTypeCell = comboBoxCell;
                        }
                        row.Cells.Insert(1, channelTypeCell);//插入通道类型列（第二列）
                        // In ReadOnly mode the type text cell is also locked against editing.
                        if (ReadOnly) {
                            channelTypeCell.ReadOnly = true;
                        }
                        //最后插入通道描述列
                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = text;
                        row.Cells.Insert(2, descriptionCell);
                        descriptionCell.ReadOnly = true;
                        dataGridView.Rows.Add(row);
                    }
                }
            }
            // Cell changes count as user edits again only after every row is in the grid.
            ShieldEvent = false;
        }

        // Drops the server client. RenderUI with channels and any type edit both call it, so it
        // must be assigned again before either runs.
        public void CloseUI() {
            this.ServerClient = null;
        }

        // Used for every channel-type request made by RenderUI and the edit handler.
        [AppResource]
        public IEventServerClient ServerClient;


        // Reacts only to the type column (index 1); changes in the name and description columns
        // are ignored.
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (!ShieldEvent) {
                ShieldEvent = true;
                if (e.ColumnIndex == 1) {
                    DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                    JToken rowJToken = row.Tag as JToken;
                    JToken channelListJToken = this.Tag as JToken;
                    string category = channelListJToken.Value<string>("Category");
                    string iOType = null;
                    // Same Category mapping as in RenderUI, so the refetch sends the same IO type
                    // the list was built with.
                    if (category == "AI" || category == "DI")
                        iOType = ChannelIOTypeEnum.InputTypeStr;
                    else if (category == "AO" || category == "DO")
                        iOType = ChannelIOTypeEnum.OutputTypeStr;
                    else {

                    }
                    string moduleType = channelListJToken.Value<string>("ModuleType");
                    DataGridViewComboBoxCell modeCell = row.Cells[1] as DataGridViewComboBoxCell;
                    // The chosen value is written into the row's channel token as ChannelType; a
                    // non-string value is written as null.
                    string channelTypeName = modeCell.ChosenValue() as string;
                    rowJToken["ChannelType"] = channelTypeName;
                    #region 从T-LOCAL获取通道类型
                    log.Debug("调用配置模块获取通道类型");
                    JToken channelTypeJToken = null;
                    Dictionary<string, string> param4 = new Dictionary<string, string>();
                    param4.Add("ModuleType", moduleType);
                    param4.Add("IOType", iOType);
                    param4.Add("ChannelType", channelTypeName);
                    ServerClient.CreateRequest(@"/ChannelType/GetChannelType", JObject.FromObject(param4))
                        .Success((object channelTypeObject) => {
                            log.Debug("配置模块成功获取通道类型");
                            channelTypeJToken = channelTypeObject as JToken;
                        })
                        .Error((ex) => {
                            log.Error(ex, "配置模块未能成功获取通道类型");
                        })
                        .Request();
                    // Without a server answer, the old description stays in place even though the
                    // token already holds the new type.
                    if (channelTypeJToken != null) {
                        DataGridViewTextBoxCell descriptionCell = row.Cells[2] as DataGridViewTextBoxCell;
                        descriptionCell.Value = channelTypeJToken.Value<string>("Description");
                    }
                    #endregion
                    //设计器发生了改变，需要保存设计
                    ISytavikEditingForm stackedEditor = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as ISytavikEditingForm;
                    // Only when the top of the GUI stack is an ISytavikEditingForm is it told of
                    // the change; otherwise no one is notified.
                    if (stackedEditor != null) {
                        stackedEditor.OnChanged();
                    }
                }
                ShieldEvent = false;
            }
        }
    }
}

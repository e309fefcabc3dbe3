/*
 * Shows a device's I/O modules in two linked grids. The upper grid lists module slots with their
 * module type and state. The lower grid lists the channels of one slot with each channel's type
 * and description. RenderUI builds the slots from the server's module names and the passed
 * configuration, Compare redraws them from each slot's ChannelGroupContainer, and ShowChannelList
 * fills the channel grid from whatever that container reports as DisplayMember. User edits flow
 * back through the two CellValueChanged handlers, which update the container or the channel's JSON
 * and tell the editing form on top of the GUI stack that something changed, while the ShieldEvent
 * flag keeps programmatic fills from being taken for user edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P500.GUI
{
    [AppUIAttribute(Names = new string[] { "IOPanel" }, Types = new Type[] { typeof(IOPanel) })]

    public partial class IOPanel : UserControl
    {
        // One logger for the class, shared by every panel instance.
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // While true, both CellValueChanged handlers ignore changes. It starts true so nothing
        // reacts during construction, and every method that writes cells sets it first and clears
        // it when done.
        private bool ShieldEvent = true;
        private bool __ReadOnly = false;
        // Read only while RenderUI and ShowChannelList build cells. When true, type cells become
        // locked text cells and each channel's type comes from one GetChannelType call instead of
        // a selectable list. Set it before RenderUI, because changing it later leaves the existing
        // cells as they are.
        public bool ReadOnly
        {
            get
            {
                return __ReadOnly;
            }
            set
            {
                __ReadOnly = value;
            }
        }
        [AppResource]
        public IAppSession AppSession;
        // Every server call in this panel goes through this client. After CloseUI sets it to null,
        // RenderUI and both edit handlers throw a NullReferenceException on their first request.
        [AppResource]
        public IEventServerClient ServerClient;
        // Index of the module row last clicked in the upper grid. dataGridView2_CellValueChanged
        // uses it to find the slot whose channels are being edited, so it has to name the row
        // whose channels are shown.
        public int dataTableSelectIndex = 0;
        // Does nothing; the panel is filled only by the overload that takes the configuration.
        public void RenderUI()
        {
        }
        // Rebuilds both grids from scratch. When param is null or has no ModuleList, every slot
        // shows as empty. isExtendIO chooses 3 slots, otherwise 5. Events stay shielded until the
        // end, so none of the cell writes counts as a user edit.
        public void RenderUI(JToken param, bool isExtendIO = true)
        {
            // 防止传入空值 报出异常

            ShieldEvent = true;
            // Both grids are cleared first so that a second call doesn't stack rows on top of the
            // old ones.
            dataGridView1.Rows.Clear();
            dataGridView2.Rows.Clear();
            // Translated labels. emptyState is also the "no module" item in every type list, and
            // later code compares cell text against it, so all of these uses must get the same
            // translation.
            var emptyState = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.Empty}");
            var configuredState = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.Configured}");
            this.Tag = param;
            //从设备返回得到已配置模块列表


            log.Debug("调用硬件模块加载扩展模块列表");
            // Filled only by the success callback and read right after Request() returns. The list
            // is used only if the reply has arrived by then; otherwise every type list stays
            // without module names.
            List<String> groupList = null;
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList")
                    .Success((object groupListObject) =>
            {
                log.Debug("硬件模块成功加载扩展模块列表");
                JArray jArray = groupListObject as JArray;

                // 检测参数是否正确   1.是否为空  2.数组大小是否大于0
                if (jArray != null && jArray.Count > 0)
                {
                    groupList = jArray.ToObject<List<String>>();
                }
            })
                    .Error((Exception ex) =>
            {
                // A failed request only logs; the slots are still built, just with no modules to
                // choose from.
                log.Error(ex, "硬件模块未能成功加载扩展模块列表");
            })
                    .Request();
            if (groupList != null && groupList.Count > 0)
            {
                // The empty label is added to the column's own item list first, so it leads the
                // choices, followed by each module name in server order.
                DataGridViewComboBoxColumn dataGridViewComboBoxColumn = dataGridView1.Columns[1] as DataGridViewComboBoxColumn;
                if (dataGridViewComboBoxColumn != null)
                {

                    dataGridViewComboBoxColumn.Items.Add(emptyState);
                    dataGridViewComboBoxColumn.Items.AddRange(groupList.ToArray());
                }

            }

            // Slot count: 5 by default, 3 when isExtendIO is true. Every ModuleList entry below
            // must point inside this range.
            int iTotalRow = 5;
            if (isExtendIO)
            {
                iTotalRow = 3;

            }
            #region 在扩展模块表格插入提前配好扩展模块行
            for (int i = 0; i < iTotalRow; i++)
            {
                // Each slot row carries its own ChannelGroupContainer in Tag. Compare and the edit
                // handler read the slot's module from it, and it gets a back-reference to this
                // panel.
                DataGridViewRow newRow = new DataGridViewRow();
                ChannelGroupContainer channelGroupContainer = new ChannelGroupContainer();
                channelGroupContainer.iOPanel = this;
                newRow.Tag = channelGroupContainer;
                DataGridViewCell positionCell = new DataGridViewTextBoxCell();
                // The shown position is 1-based, so row index 0 displays "1".
                positionCell.Value = (i + 1).ToString();
                newRow.Cells.Insert(0, positionCell);
                positionCell.ReadOnly = true;
                DataGridViewCell typeCell = null;

                // In read-only mode the type cell is plain text showing the empty label. Otherwise
                // it is a combo cell that lists the empty label and then the server's names, and
                // starts on the empty label. Without a server list, the combo has no items but
                // still holds the empty label.
                if (ReadOnly)
                {
                    // 只读单元格
                    DataGridViewTextBoxCell displayModuleTypeCell = new DataGridViewTextBoxCell();
                    displayModuleTypeCell.Value = emptyState;
                    typeCell = displayModuleTypeCell;
                }
                else
                {
                    DataGridViewComboBoxCell displayModuleTypeCell = new DataGridViewComboBoxCell();
                    if (groupList != null && groupList.Count > 0)
                    {
                        displayModuleTypeCell.Items.Add(emptyState);
                        displayModuleTypeCell.Items.AddRange(groupList.ToArray());
                    }

                    displayModuleTypeCell.Value = emptyState;
                    typeCell = displayModuleTypeCell;
                }
                // The type cell goes at index 1, the column that dataGridView1_CellValueChanged
                // reacts to.
                newRow.Cells.Insert(1, typeCell);
                if (ReadOnly)
                {
                    typeCell.ReadOnly = true;
                }

                // The state cell stays blank until a configured module is placed in the slot.
                DataGridViewTextBoxCell stateCell = new DataGridViewTextBoxCell();
                newRow.Cells.Insert(2, stateCell);
                stateCell.ReadOnly = true;

                dataGridView1.Rows.Add(newRow);
            }
            #endregion


            #region 修改提前配置好扩展模块表格
            // Places each configured module. OrderNumber is the 0-based row index, so OrderNumber
            // 2 lands on the third row, which shows "3". Negative numbers are skipped, and any
            // number at or beyond the slot count has no row to land on. The entry is stored as the
            // container's First.
            if (param?["ModuleList"] is JArray moduleListArray)
            {
                if (moduleListArray.Count > 0)
                {
                    foreach (JToken jToken in moduleListArray)
                    {
                        int position = jToken.Value<int>("OrderNumber");
                        if (position >= 0)
                        {
                            DataGridViewRow currentRow = dataGridView1.Rows[position];
                            ChannelGroupContainer currentContainer = currentRow.Tag as ChannelGroupContainer;
                            currentContainer.First = jToken;

                            DataGridViewCell moduleTypeNameCell = currentRow.Cells[1];
                            // The name is passed through ShownModuleName so it matches the combo
                            // text and the comparison made in dataGridView1_CellValueChanged.
                            moduleTypeNameCell.Value = ShownModuleName(jToken.Value<string>("ModuleTypeName"));
                            DataGridViewTextBoxCell stateCell = currentRow.Cells[2] as DataGridViewTextBoxCell;
                            stateCell.Value = configuredState;
                        }
                    }
                }
            }
            #endregion

            //  选中第一行
            DataGridViewRow firstRow = dataGridView1.Rows[0];
            // There are always at least 3 rows at this point, so row 0 exists. Its container
            // decides what the lower grid shows first.
            if (firstRow != null)
            {
                // 得到该行的channel数据
                ShowChannelList(firstRow);

            }

            // Events are re-enabled only after both grids are completely filled.
            ShieldEvent = false;



        }

        // Drops the server client. The panel must not be rendered or edited after this call.
        public void CloseUI()
        {
            ServerClient = null;
        }

        public IOPanel()
        {
            // Shielded during InitializeComponent so that the designer-wired handlers ignore any
            // change raised while the grids and columns are set up.
            ShieldEvent = true;
            InitializeComponent();
            // The panel's own binding context, made before any edit: under Mono the first combo cell edited would
            // otherwise make it on binding its list, and the grid, rebinding, would commit the cell blank.
            BindingContext = new BindingContext();
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView2.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;
            ShieldEvent = false;
            // Channel edits start out tied to the first slot.
            dataTableSelectIndex = 0;
        }

        // Fills the lower grid with the channels of the module that the row's container reports
        // through DisplayMember; a null DisplayMember just empties the grid. The module's Category
        // decides the IOType sent to the server: AI and DI give input, AO and DO give output, HP
        // gives both, and any other category gives none. Each channel row keeps its own JSON token
        // in Tag, and dataGridView2_CellValueChanged edits that token.
        private void ShowChannelList(DataGridViewRow param)
        {
            ChannelGroupContainer channelGroupContainer = param.Tag as ChannelGroupContainer;
            // 获得该行的通道类型

            JToken channelJtoken = channelGroupContainer.DisplayMember;
            if (channelJtoken != null)
            {

                // Cleared before refilling, so switching slots replaces the old channel list
                // instead of adding to it.
                dataGridView2.Rows.Clear();
                // 得到channel数据
                JToken jToken = channelJtoken;
                if (jToken != null)
                {


                    string category = jToken.Value<string>("Category");
                    string ioType = null;
                    if (category == "AI" || category == "DI")
                    {
                        ioType = ChannelIOTypeEnum.Input;
                    }
                    else if (category == "AO" || category == "DO")
                    {
                        ioType = ChannelIOTypeEnum.Output;
                    }
                    else if (category == "HP")
                    {
                        // An HP module is marked ALL here and narrowed per channel further down.
                        ioType = ChannelIOTypeEnum.ALL;
                    }
                    string moduleType = jToken.Value<string>("ModuleType");
                    // A module with no ChannelList, or an empty one, leaves the lower grid empty
                    // after the clear above.
                    JArray jArray = jToken["ChannelList"] as JArray;
                    // 检测参数是否正确   1.是否为空  2.数组大小是否大于0
                    if (jArray != null && jArray.Count > 0)
                    {
                        foreach (JToken singleChannelToken in jArray)
                        {
                            #region 形成数据行
                            DataGridViewRow newRow = new DataGridViewRow();
                            newRow.Tag = singleChannelToken;
                            DataGridViewCell positionCell = new DataGridViewTextBoxCell();
                            // The label is built from the channel's OrderNumber; OrderNumber 0
                            // gives "CH0". The HP narrowing below compares against these labels.
                            string positionValue = "CH" + singleChannelToken.Value<string>("OrderNumber");
                            positionCell.Value = positionValue;
                            newRow.Cells.Insert(0, positionCell);
                            positionCell.ReadOnly = true;

                            string displaychannelTypeModuleType = ioType;
                            // 获取模块显示的IOType
                            // 如果类型是三通阀的话，进行优化
                            if (ioType == ChannelIOTypeEnum.ALL)
                            {
                                // For an HP module, CH0 is treated as output and CH1 as input. Any
                                // other channel keeps ALL.
                                if (positionValue == "CH0")
                                {
                                    displaychannelTypeModuleType = ChannelIOTypeEnum.Output;
                                }
                                else if (positionValue == "CH1")
                                {
                                    displaychannelTypeModuleType = ChannelIOTypeEnum.Input;
                                }
                            }
                            string displayChannelTypeDescription = null;
                            // The channel's stored type. It decides which description is shown and
                            // which combo entry is selected.
                            string realChannelType = singleChannelToken.Value<string>("ChannelType");
                            DataGridViewCell cell = null;
                            #endregion

                            // 显示通道类型
                            if (ReadOnly)
                            {
                                // 只读单元格
                                DataGridViewTextBoxCell displayChannelTypeCell = new DataGridViewTextBoxCell();

                                // 得到该类型的ChannelType
                                log.Debug("调用配置模块获取通道类型");
                                // Read-only mode: one GetChannelType request per channel turns the
                                // stored type into a Name for the cell and a Description for the
                                // third column. Without a reply, both stay empty.
                                JToken channelTypeJToken = null;
                                var ExecuteParameter = new JObject();
                                ExecuteParameter["ModuleType"] = moduleType;
                                ExecuteParameter["IOType"] = displaychannelTypeModuleType;
                                ExecuteParameter["ChannelType"] = realChannelType;
                                ServerClient.CreateRequest("/Config/Channel/GetChannelType",ExecuteParameter)
                                        .Success((object channelTypeObject) =>
                                {
                                    log.Debug("配置模块成功获取通道类型");
                                    channelTypeJToken = channelTypeObject as JToken;
                                })
                                        .Error((Exception ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取通道类型");
                                })
                                        .Request();

                                if (channelTypeJToken != null)
                                {

                                    displayChannelTypeDescription = channelTypeJToken.Value<string>("Description");
                                    displayChannelTypeCell.Value = channelTypeJToken.Value<string>("Name");
                                }
                                cell = displayChannelTypeCell;

                            }
                            else
                            {
                                // 可选择的通道类型
                                DataGridViewComboBoxCell channelTypeComboBoxCell = new DataGridViewComboBoxCell();
                                // The combo shows each type's Name but stores its Value.
                                channelTypeComboBoxCell.DisplayMember = "Name";
                                channelTypeComboBoxCell.ValueMember = "Value";

                                log.Debug("调用配置模块获取通道类型列表");
                                // Editable mode: GetChannelTypeList returns the types this channel
                                // may take. The request sends the same three fields as in the
                                // read-only case.
                                JArray channelTypeJArray = null;
                                var listParameter = new JObject();
                                listParameter["ModuleType"] = moduleType;
                                listParameter["IOType"] = displaychannelTypeModuleType;
                                listParameter["ChannelType"] = realChannelType;
                                ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", listParameter)
                                        .Success((object channelTypeListObject) =>
                                {
                                    log.Debug("配置模块成功获取通道类型列表");
                                    channelTypeJArray = channelTypeListObject as JArray;
                                })
                                        .Error((Exception ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取通道类型列表");
                                })
                                        .Request();

                                if (channelTypeJArray != null && channelTypeJArray.Count > 0)
                                {
                                    // The table keeps Name, Value and Description for each entry,
                                    // but the combo binds only Name and Value.
                                    DataTable channelTypeTable = new DataTable();
                                    channelTypeTable.Columns.Add("Name");
                                    channelTypeTable.Columns.Add("Value");
                                    channelTypeTable.Columns.Add("Description");
                                    foreach (JToken channelTypeToken in channelTypeJArray)
                                    {
                                        DataRow channelTypeRow = channelTypeTable.NewRow();
                                        channelTypeRow["Name"] = channelTypeToken.Value<string>("Name");
                                        string channelTypeValue = channelTypeToken.Value<string>("Value");
                                        string channelTypeDescription = channelTypeToken.Value<string>("Description");
                                        channelTypeRow["Value"] = channelTypeValue;
                                        channelTypeRow["Description"] = channelTypeDescription;
                                        // The description shown is the one whose Value equals the
                                        // stored type. With no match it stays null, and if several
                                        // entries match, the last one wins.
                                        if (channelTypeValue == realChannelType)
                                        {
                                            displayChannelTypeDescription = channelTypeDescription;
                                        }
                                        channelTypeTable.Rows.Add(channelTypeRow);
                                    }
                                    // No DataSource is set when the list is missing or empty,
                                    // which leaves the combo without choices.
                                    channelTypeComboBoxCell.DataSource = channelTypeTable;
                                }
                                // The cell value is the type's Value, not its Name, because
                                // ValueMember is "Value" (under Mono its Name, read back through
                                // ChosenValue); a value missing from the list can fail the grid's
                                // check for that cell.
                                channelTypeComboBoxCell.Value = channelTypeComboBoxCell.ValueFor(realChannelType);
                                cell = channelTypeComboBoxCell;
                            }


                            // Cells are inserted at indexes 0, 1 and 2 to match the three designer
                            // columns: position, type and description.
                            newRow.Cells.Insert(1, cell);
                            if (ReadOnly)
                            {
                                cell.ReadOnly = true;
                            }
                            // 显示描述

                            DataGridViewTextBoxCell displayDescriptionCell = new DataGridViewTextBoxCell();
                            displayDescriptionCell.Value = displayChannelTypeDescription;
                            newRow.Cells.Insert(2, displayDescriptionCell);
                            displayDescriptionCell.ReadOnly = true;
                            // The row is added only after all of its cell values are set.
                            dataGridView2.Rows.Add(newRow);
                        }
                    }
                }
            }
            else
            {
                // A slot with no module shows no channels.
                dataGridView2.Rows.Clear();
            }

        }

        /// <summary>
        /// The name a module's cell shows: any name containing AI530 or AI540 is replaced by a fixed label, so the cell
        /// value matches the text the type list is expected to offer.
        /// </summary>
        private static string ShownModuleName(string moduleTypeName)
        {
            // The AI530 check runs first. A name holding both AI530 and AI540 becomes
            // "AI530(RTD)", because that label no longer contains AI540. A null name throws here.
            if (moduleTypeName.Contains("AI530"))
            {
                moduleTypeName = "AI530(RTD)";
            }
            if (moduleTypeName.Contains("AI540"))
            {
                moduleTypeName = "AI540(TC)";
            }
            return moduleTypeName;
        }

        // Redraws every slot from its container after the containers change. A slot shows its
        // DisplayMember's name and the container's GetState(), or the empty label and no state
        // when there is no module. Events are shielded so these writes aren't taken for user
        // edits. The channel grid is then refreshed from the grid's current row.
        public void Compare()
        {
            ShieldEvent = true;
            // The same translated empty label that RenderUI uses, so empty slots show the same
            // text the combo lists offer.
            var emptyState = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.Empty}");
            foreach (DataGridViewRow dataGridViewRow in dataGridView1.Rows)
            {
                ChannelGroupContainer channelGroupContainer = dataGridViewRow.Tag as ChannelGroupContainer;
                var displayContainer = channelGroupContainer.DisplayMember;



                if (displayContainer != null)
                {


                    DataGridViewCell typeCell = dataGridViewRow.Cells[1];
                    typeCell.Value = ShownModuleName(displayContainer.Value<string>("ModuleTypeName"));
                    DataGridViewTextBoxCell stateCell = dataGridViewRow.Cells[2] as DataGridViewTextBoxCell;
                    stateCell.Value = channelGroupContainer.GetState();
                }
                else
                {
                    DataGridViewCell typeCell = dataGridViewRow.Cells[1];

                    typeCell.Value = emptyState;
                    DataGridViewTextBoxCell stateCell = dataGridViewRow.Cells[2] as DataGridViewTextBoxCell;
                    // For empty slots the state is cleared to null, not set to the empty label.
                    stateCell.Value = null;
                }
            }

            // CurrentRow can be null, for example when the grid has no rows; the channel grid is
            // then left as it is.
            DataGridViewRow firstRow = dataGridView1.CurrentRow;
            if (firstRow != null)
            {
                // 得到该行的channel数据
                ShowChannelList(firstRow);

            }
            ShieldEvent = false;
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The row index is -1 for header clicks, which are ignored.
            int selectRow = e.RowIndex;
            if (selectRow >= 0)
            {
                DataGridViewRow currentSelectRow = dataGridView1.Rows[e.RowIndex];
                if (currentSelectRow != null)
                {
                    ShowChannelList(currentSelectRow);
                }
                dataGridView2.ResumeLayout(true);
                // Remembered so that a later channel edit finds this slot. It is set after the
                // row's channel list has been shown.
                dataTableSelectIndex = e.RowIndex;

            }
        }

        // Handles a user choosing a module type in column 1 of the upper grid. The row's container
        // gets the chosen module as User, or null for the empty label. The state cell is then
        // blanked, the channel grid is rebuilt, and the top editing form is told something
        // changed. ShieldEvent is set at once so the writes below don't re-enter this handler, and
        // it is cleared on both exits.
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (e.ColumnIndex == 1)
                {
                    var emptyState = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.Empty}");

                    // 说明切换扩展模块，切换时应该切换道通道列表
                    DataGridViewRow moduleGroupRow = dataGridView1.Rows[e.RowIndex];
                    // 切换列表行时，先得到该列表类型
                    ChannelGroupContainer channelGroupContainer = moduleGroupRow.Tag as ChannelGroupContainer;
                    // 得到整行的Cells，然后判断
                    DataGridViewComboBoxCell changedCell = moduleGroupRow.Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
                    // The edited cell is assumed to be a combo cell holding a value. In read-only
                    // mode, column 1 is locked and can't be edited.
                    string changedComboBoxValues = changedCell.Value.ToString();
                    // Under Mono a list closed without a pick commits the name it shows: the row's module, named as
                    // Compare names it, stays as it is.
                    JToken rowModule = channelGroupContainer.DisplayMember;
                    // Example: for a row whose module name contains AI540, the cell shows
                    // "AI540(TC)". Picking that same text again returns here without touching the
                    // container or marking the form changed.
                    if (changedComboBoxValues == (rowModule == null ? emptyState : ShownModuleName(rowModule.Value<string>("ModuleTypeName"))))
                    {
                        ShieldEvent = false;
                        return;
                    }

                    // Choosing the empty label clears User only; what DisplayMember reports
                    // afterwards is up to the container.
                    if (changedComboBoxValues == emptyState)
                    {
                        // 为空State，删除Container
                      
                        channelGroupContainer.User = null;
                    }

                    else
                    {
                        log.Debug("调用硬件模块获取扩展模块");
                        JToken channelGroupJToken = null;
                        // The chosen display name is sent as it is to GetGroupByName. A failed or
                        // empty reply leaves User unchanged, yet the state is still blanked and
                        // the form is still marked changed below.
                        ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupByName", changedComboBoxValues)
                                                .Success((object channelGroupObject) =>
                        {
                            log.Debug("硬件模块成功获取扩展模块");
                            channelGroupJToken = channelGroupObject as JToken;
                        })
                                                .Error((Exception ex) =>
                        {
                            log.Error(ex, "硬件模块未能成功获取扩展模块");
                        })
                                                .Request();

                        // 可以获取到
                        if (channelGroupJToken != null)
                        {
                            // 修改OrderNumber
                            channelGroupJToken["OrderNumber"] = e.RowIndex.ToString();
                            channelGroupContainer.User = channelGroupJToken;
                        }
                    }


                    // 修改状态
                    DataGridViewTextBoxCell stateCell = moduleGroupRow.Cells[2] as DataGridViewTextBoxCell;
                    // Blanked here; Compare later fills it from GetState().
                    stateCell.Value = "";

                    // The channel list is rebuilt from whatever DisplayMember the container now
                    // reports.
                    ShowChannelList(moduleGroupRow);
                    // 修改改变标记
                    ISytavikEditingForm sytavikEditingForm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as ISytavikEditingForm;
                    // Only the form on top of the GUI stack is notified, and only if it is an
                    // ISytavikEditingForm; otherwise the change goes unreported.
                    if (sytavikEditingForm != null)
                    {
                        sytavikEditingForm.OnChanged();
                    }
                }

                ShieldEvent = false;
            }
        }

        // Handles a user choosing a channel type in column 1 of the lower grid. The chosen value
        // is written into that channel's JSON token, which is one of the selected module's
        // ChannelList children. The handler then fetches and shows the new type's description and
        // marks the form changed. The module is found through dataTableSelectIndex, so that index
        // has to name the row whose channels are shown.
        private void dataGridView2_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (e.ColumnIndex == 1)
                {

                    DataGridViewRow containerRow = dataGridView1.Rows[dataTableSelectIndex];
                    DataGridViewRow changedChannelRow = dataGridView2.Rows[e.RowIndex];
                    JToken changedChannelToken = changedChannelRow.Tag as JToken;
                    ChannelGroupContainer channelGroupContainer = containerRow.Tag as ChannelGroupContainer;
                    var channelListJToken = channelGroupContainer.DisplayMember;
                    // 获取模块显示的IOType
                    string category = channelListJToken.Value<string>("Category");
                    string ioType = null;
                    if (category == "AI" || category == "DI")
                    {
                        ioType = ChannelIOTypeEnum.Input;
                    }
                    else if (category == "AO" || category == "DO")
                    {
                        ioType = ChannelIOTypeEnum.Output;
                    }
                    else if (category == "HP")
                    {

                        // For HP modules the IOType here comes from the row index: row 0 is
                        // output, row 1 is input, and any other row gets none. ShowChannelList
                        // decides the same case by the CH label instead.
                        if (e.RowIndex == 0)
                        {
                            ioType = ChannelIOTypeEnum.Output;
                        }
                        else if (e.RowIndex == 1)
                        {
                            ioType = ChannelIOTypeEnum.Input;
                        }

                    }

                    //变更改变量
                    DataGridViewComboBoxCell changedCell = changedChannelRow.Cells[1] as DataGridViewComboBoxCell;
                    // The chosen type, read through ChosenValue, goes straight into the token's
                    // ChannelType. The module data therefore changes even if the description
                    // lookup below fails.
                    string changedChannelValues = changedCell.ChosenValue().ToString();
                    changedChannelToken["ChannelType"] = changedChannelValues;
                    //获得变更描述
                    DataGridViewTextBoxCell changedDescriptionCell = changedChannelRow.Cells[2] as DataGridViewTextBoxCell;
                    string moduleType2 = channelListJToken.Value<string>("ModuleType");
                    log.Debug("调用配置模块获取通道类型");
                    JToken channelTypeJToken = null;
                    var ExecuteParameter = new JObject();
                    ExecuteParameter["ModuleType"] = moduleType2;
                    ExecuteParameter["IOType"] = ioType;
                    ExecuteParameter["ChannelType"] = changedChannelValues;
                    // The same GetChannelType request that the read-only fill uses. Without a
                    // reply, the description cell keeps its old text.
                    ServerClient.CreateRequest("/Config/Channel/GetChannelType",ExecuteParameter)
                                            .Success((object channelTypeObject) =>
                    {
                        log.Debug("配置模块成功获取通道类型");
                        channelTypeJToken = channelTypeObject as JToken;
                    })
                                            .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取通道类型");
                    })
                                            .Request();

                    if (channelTypeJToken != null)
                    {
                        changedDescriptionCell.Value = channelTypeJToken.Value<string>("Description");
                        
                    }
                    // 修改改变标记
                    ISytavikEditingForm sytavikEditingForm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as ISytavikEditingForm;
                    if (sytavikEditingForm != null)
                    {
                        sytavikEditingForm.OnChanged();
                    }
                }
                ShieldEvent = false;
            }

        }
    }
}

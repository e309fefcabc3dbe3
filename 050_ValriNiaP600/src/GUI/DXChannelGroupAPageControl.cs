/*
 * Edits one DX channel group. The page lists group names from the hardware configuration service
 * in a combo box, shows the chosen group's channels in a grid whose type column is editable, and
 * turns the edited page into an update request. RenderUI builds the page from the saved group held
 * in Tag, the combo's selection handler rebuilds the grid from the chosen group's definition, and
 * the type cell handler refreshes one row's description. Group definitions fetched by name go into
 * a dictionary shared by these three paths and by Check, which reads only that dictionary.
 * ShieldEvent stops both handlers from reacting to changes the code makes itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// Hidden from the designer toolbox. Initialization loads the texts, RenderUI fills the page,
    /// Check reads it back and CloseUI releases it. RenderUI and Check show texts set by
    /// Initialization, so Initialization has to run first.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "DXChannelGroupAPageControl", Type = typeof(DXChannelGroupAPageControl))]
    public class DXChannelGroupAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Positions of the grid's columns, in the designer's order.</summary>
        private enum ChannelColumn { ChannelName, ChannelType, ChannelDescription }

        /// <summary>
        /// Every server request on the page goes through ServerClient. Each result is read as soon
        /// as Request() returns, so the code relies on the Success or Error callback having run by
        /// then. When no callback sets the result, it stays null and is handled as a failure.
        /// </summary>
        [AppResource] public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        /// <summary>
        /// Used only by Initialization to translate the resource keys; CloseUI sets it to null.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// GUIStack.Peek() supplies the owner window for the error message boxes in Check and
        /// CheckChannel.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;


        /// <summary>
        /// Set while the code itself changes the combo box or the grid, so
        /// categoryCBB_SelectedIndexChanged and dataGridView_CellValueChanged return at once
        /// instead of fetching and rebuilding again. RenderUI and both handlers set it at their
        /// start and clear it at their end.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 不存在
        /// </summary>
        private string NoExistText;
        /// <summary>
        /// 未配置
        /// </summary>
        private string NotConfiguredText;
        /// <summary>
        /// 已配置
        /// </summary>
        private string ConfiguredText;
        /// <summary>
        /// 不一致
        /// </summary>
        private string NoMatchText;
        /// <summary>
        /// 清空
        /// </summary>
        private string EmptyText;
        /// <summary>
        /// 不可配置
        /// </summary>
        private string NotConfigurableText;
        /// <summary>
        /// 错误
        /// </summary>
        private string ErrorText;
        /// <summary>
        /// 位置不能为空
        /// </summary>
        private string PositionNULLText;
        /// <summary>
        /// 请选择通道类型
        /// </summary>
        private string ChannelTypeNULLText;

        /// <summary>
        /// Looks up each display text once. Until this runs the texts are null, so the status box
        /// and the message boxes would show no text.
        /// </summary>
        public void Initialization()
        {
            NoExistText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.NoExist}");
            NotConfiguredText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.NotConfigured}");
            ConfiguredText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.Configured}");
            NoMatchText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.NoMatch}");
            EmptyText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.Empty}");
            NotConfigurableText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.NotConfigurable}");
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            PositionNULLText = LanguageHelper.Translate("${P600.GUI.ChannelGroup.PositionNULL}");
            ChannelTypeNULLText = LanguageHelper.Translate("${P600.GUI.ChannelGorup.ChannelTypeNULL}");
        }

        /// <summary>
        /// Rebuilds the whole page from the server and from Tag, which holds the saved group, or
        /// null when no group is saved. Both lists are cleared first, so calling it again does not
        /// duplicate items. When the server returns no group names, nothing else is filled in and
        /// the status box keeps its previous text.
        /// </summary>
        public void RenderUI()
        {
            // Shielded because setting SelectedItem below would otherwise run the selection
            // handler, and that handler replaces the saved channels with the definition's default
            // channels.
            ShieldEvent = true;

            dataGridView.SuspendLayout();
            categoryCBB.SuspendLayout();
            dataGridView.Rows.Clear();
            categoryCBB.Items.Clear();

            log.Debug("调用硬件配置模块获取DX通道分组列表");
            // Stays null when the request fails or returns something other than a JSON array.
            JArray groupJArray = null;
            ServerClient.CreateRequest("/Hardware/Channel/DX/GetGroupList", null).
                Success((groupListObject) =>
                {
                    log.Debug("硬件配置模块成功获取DX通道分组列表");
                    groupJArray = groupListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取DX通道分组列表");
                }).
                Request();

            /* 渲染全部通道分组 */
            List<string> nameList = null;
            if (groupJArray != null && groupJArray.Count > 0)
            {
                nameList = groupJArray.ToObject<List<string>>();
            }
            if (nameList != null && nameList.Count > 0)
            {
                // Each name becomes one combo item, in server order. Because the combo uses
                // DropDownList style, SelectedItem can only be one of these items or null.
                foreach (var name in nameList)
                {
                    categoryCBB.Items.Add(name);
                }


                /* 渲染通道分组 */
                JToken oldGroupJToken = this.Tag as JToken;
                // With no saved group nothing is selected, so Check treats the page as a cleared
                // group.
                if (oldGroupJToken == null)
                {
                    categoryCBB.SelectedIndex = -1;
                    statusTB.Text = NotConfiguredText;
                }
                else
                {
                    // The saved ModuleTypeName serves three purposes: it is the combo item to
                    // select, the key into the definition cache, and the argument of
                    // GetGroupByName.
                    string oldModuleType = oldGroupJToken.Value<string>("ModuleTypeName");
                    if (string.IsNullOrEmpty(oldModuleType))
                    {
                        log.Error("无法获取DX通道分组的模块类型名称");
                    }
                    else
                    {
                        JToken moduleJToken = null;
                        if (__ModuleTypeNameDictionary.ContainsKey(oldModuleType))
                        {
                            moduleJToken = __ModuleTypeNameDictionary[oldModuleType];
                        }
                        else
                        {
                            log.Debug("调用硬件配置模块获取DX通道分组");
                            ServerClient.CreateRequest("/Hardware/Channel/DX/GetGroupByName", oldModuleType).
                                Success((groupObject) =>
                                {
                                    log.Debug("硬件配置模块成功获取DX通道分组");
                                    moduleJToken = groupObject as JToken;
                                }).
                                Error((ex) =>
                                {
                                    log.Error(ex, "硬件配置模块未能成功获取DX通道分组");
                                }).
                                Request();
                            // Only a successful fetch is cached, so the next path that needs this
                            // name asks the server again after a failure.
                            if (moduleJToken != null)
                            {
                                __ModuleTypeNameDictionary.Add(oldModuleType, moduleJToken);
                            }
                        }
                        if (moduleJToken != null)
                        {
                            string oldCategory = moduleJToken.Value<string>("Category");
                            string oldModuleType2 = moduleJToken.Value<string>("ModuleType");

                            categoryCBB.SelectedItem = oldModuleType;
                            statusTB.Text = ConfiguredText;

                            // The rows come from the saved group's ChannelList. The definition
                            // supplies only the ModuleType used to look up each row's type
                            // choices.
                            JArray channelJArray = oldGroupJToken["ChannelList"] as JArray;
                            RenderChannelList(oldModuleType2, channelJArray);
                        }
                    }
                }
            }

            categoryCBB.ResumeLayout(true);
            dataGridView.ResumeLayout(true);

            // Cleared only after every programmatic change above, including SelectedItem and the
            // row inserts, has been made.
            ShieldEvent = false;
        }

        /// <summary>
        /// Empties and drops the definition cache and nulls the three service references. After
        /// this call the cache and the services are null, so CloseUI must be the last call made on
        /// the page.
        /// </summary>
        public void CloseUI()
        {

            if (__ModuleTypeNameDictionary != null)
            {
                if (__ModuleTypeNameDictionary.Count > 0)
                {
                    __ModuleTypeNameDictionary.Clear();
                }
                __ModuleTypeNameDictionary = null;
            }

            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 通道分组的模块类型字典
        /// </summary>
        private Dictionary<string, JToken> __ModuleTypeNameDictionary = new Dictionary<string, JToken>();

        /// <summary>
        /// Designer container, disposed in Dispose. InitializeComponent adds nothing to it, so it
        /// stays null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Returns null when the page cannot be saved. Returns a JObject with only Check = true
        /// when no group or the Empty text is chosen. Otherwise returns Check = true plus
        /// UpdateGroupParam. The chosen group's definition must already be cached by RenderUI or
        /// the selection handler, because Check never asks the server. Example: group G with
        /// position text " 3 " and two valid rows gives UpdateGroupParam {ModuleTypeName: G, the
        /// four counts from the definition, PositionName: "3", ChannelList: both rows by
        /// OrderNumber}.
        /// </summary>
        public JToken Check()
        {
            JToken groupResult = null;


            var categoryName = categoryCBB.SelectedItem as string;
            // No selection counts as a valid cleared group: the result carries no
            // UpdateGroupParam, and the position and rows are not checked.
            if (string.IsNullOrEmpty(categoryName) || categoryName == EmptyText)
            {
                groupResult = new JObject();
                groupResult["Check"] = true;
                return groupResult;
            }

            JToken groupJToken = null;
            if (__ModuleTypeNameDictionary.ContainsKey(categoryName))
            {
                groupJToken = __ModuleTypeNameDictionary[categoryName];
            }
            // A name missing from the cache is only logged, and the caller gets null without a
            // message box.
            if (groupJToken == null)
            {
                log.Error($"无法识别的通道分组的模块类型: ModuleTypeName: {categoryName}");
                return groupResult;
            }
            // The four counts are copied unchanged from the cached definition into the update.
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");


            int position = 0;
            string positionText = positionTB.Text.Trim();
            // Position text is required. The message box tells the user why before null is
            // returned.
            if (string.IsNullOrEmpty(positionText))
            {
                MessageBox.Show(GUIStack.Peek(), PositionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return groupResult;
            }
            // A non-numeric position is only logged and the check continues. The update carries
            // the trimmed text as PositionName, not the parsed number.
            try
            {
                position = Int32.Parse(positionText);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字符串转化为数字");
            }

            // Null means the grid has no rows, or a row failed and CheckChannel has already shown
            // why; either way Check returns null.
            var channelJArray = CheckChannelList();
            if (channelJArray == null) return groupResult;
            if (channelJArray.Count < 1) return groupResult;


            var updateGroupJToken = new JObject();// 更新分组参数
            updateGroupJToken["ModuleTypeName"] = categoryName;
            updateGroupJToken["DOCount"] = doCount;
            updateGroupJToken["DICount"] = diCount;
            updateGroupJToken["AOCount"] = aoCount;
            updateGroupJToken["AICount"] = aiCount;
            updateGroupJToken["PositionName"] = positionText;
            updateGroupJToken["ChannelList"] = channelJArray;


            groupResult = new JObject();
            groupResult["Check"] = true;
            groupResult["UpdateGroupParam"] = updateGroupJToken;

            return groupResult;
        }

        /// <summary>
        /// InitializeComponent creates the controls and wires both change handlers before the
        /// binding context below is replaced.
        /// </summary>
        public DXChannelGroupAPageControl()
        {
            InitializeComponent();
            // The page's own binding context, made before any edit: under Mono the first type cell
            // edited would otherwise make it on binding its list, and the grid, rebinding, would
            // commit the cell with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// 渲染通道列表
        /// </summary>
        /// <param name="moduleType">模块类型</param>
        /// <param name="channelJArray"></param>
        private void RenderChannelList(string moduleType, JArray channelJArray)
        {
            // A missing or empty list leaves the grid as the caller cleared it.
            if (channelJArray == null) return;
            if (channelJArray.Count < 1) return;


            foreach (var channelJToken in channelJArray)
            {
                // The row keeps its source channel token in Tag, and CheckChannel and
                // dataGridView_CellValueChanged read OrderNumber from it.
                var channelRow = new DataGridViewRow();

                channelRow.Tag = channelJToken;

                string channelName = channelJToken.Value<string>("Name");
                string channelType = channelJToken.Value<string>("ChannelType");
                int orderNumber = channelJToken.Value<int>("OrderNumber");

                // IO类型, 1表示DO/DI, 2表示AO/AI
                string ioType = null;
                // OrderNumber 0 to 7 are inputs and 8 upwards are outputs. A channel without a
                // name gets a generated one: OrderNumber 3 becomes CHI3, and OrderNumber 10
                // becomes CHQ2 (10 - 8).
                if (orderNumber > 7)
                {
                    ioType = ChannelIOTypeEnum.Output;
                    if (string.IsNullOrEmpty(channelName))
                    {
                        // 补充生成通道号
                        channelName = "CHQ" + (orderNumber - 8);
                    }
                }
                else
                {
                    ioType = ChannelIOTypeEnum.Input;
                    if (string.IsNullOrEmpty(channelName))
                    {
                        // 补充生成通道号
                        channelName = "CHI" + orderNumber;
                    }
                }
                // Cells go into an empty row in the order 0, 1, 2, so each lands at its
                // ChannelColumn index. Any other insert order would not put them at those indexes.
                var channelNameCell = new DataGridViewTextBoxCell();
                channelNameCell.Value = channelName;
                channelRow.Cells.Insert((int)ChannelColumn.ChannelName, channelNameCell);


                var channelTypeCell = new DataGridViewComboBoxCell();
                string channelTypeDescription = null;
                // Each row gets a fresh table, so it offers only the types the server allows for
                // its module type, IO type and current type.
                var channelTypeTable = new DataTable();
                channelTypeTable.Columns.Add("Name");
                channelTypeTable.Columns.Add("Value");
                channelTypeTable.Columns.Add("Description");
                {

                    log.Debug("调用配置模块获取通道类型列表");
                    JArray channelTypeJArray = null;
                    JObject channelTypeParam = new JObject();
                    channelTypeParam["ModuleType"] = moduleType;
                    channelTypeParam["IOType"] = ioType;
                    channelTypeParam["ChannelType"] = channelType;
                    // One request per row, so filling a 16-channel group makes 16 calls while the
                    // grid is built.
                    ServerClient.CreateRequest("/Config/GetChannelTypeList", channelTypeParam).
                        Success((channelTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取通道类型列表");
                            channelTypeJArray = channelTypeListObject as JArray;
                        }).
                        Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取通道类型列表");
                        }).
                        Request();

                    // With no types, the cell gets an empty table and the description stays null.
                    if (channelTypeJArray == null || channelTypeJArray.Count < 1)
                    {
                        log.Error("获取获取通道类型列表: {ModuleType: [{0}], IOType: [{1}], ChannelType: [{2}]}", moduleType, ioType, channelType);
                    }
                    else
                    {
                        foreach (var channelTypeJToken3 in channelTypeJArray)
                        {
                            string name = channelTypeJToken3.Value<string>("Name");
                            string type = channelTypeJToken3.Value<string>("Value");
                            string description = channelTypeJToken3.Value<string>("Description");

                            var ctr = channelTypeTable.NewRow();
                            ctr["Name"] = name;
                            ctr["Value"] = type;
                            ctr["Description"] = description;

                            channelTypeTable.Rows.Add(ctr);

                            // The description shown is the one whose Value equals the channel's
                            // saved type. If no entry matches, the description stays null.
                            if (channelType == type)
                            {
                                channelTypeDescription = description;
                            }
                        }
                    }
                }


                channelTypeCell.DisplayMember = "Name";
                channelTypeCell.ValueMember = "Value";
                // DisplayMember and ValueMember are set before DataSource, so the cell binds the
                // Value column. The cell's Value is the type code (under Mono its Name), read back
                // through ChosenValue().
                channelTypeCell.DataSource = channelTypeTable;
                // The value is set before the row is added to the grid, so this assignment raises
                // no CellValueChanged.
                channelTypeCell.Value = channelTypeCell.ValueFor(channelType);
                channelRow.Cells.Insert((int)ChannelColumn.ChannelType, channelTypeCell);


                var channelDescriptionCell = new DataGridViewTextBoxCell();
                channelDescriptionCell.Value = channelTypeDescription;
                channelRow.Cells.Insert((int)ChannelColumn.ChannelDescription, channelDescriptionCell);

                dataGridView.Rows.Add(channelRow);
            }
        }

        /// <summary>
        /// Builds the channel list in OrderNumber order, however the grid is sorted. The first
        /// invalid row clears the list and ends the loop, so the method returns either every row
        /// or null.
        /// </summary>
        private JArray CheckChannelList()
        {
            JArray result = null;


            // Rows are walked in the order shown, which sorting the columns can change.
            DataGridViewRowCollection rows = dataGridView.Rows;
            if (rows == null) return null;
            if (rows.Count < 1) return null;

            result = new JArray();// 通道参数列表

            foreach (DataGridViewRow channelRow in rows)
            {
                // AllowUserToAddRows is false, so this test finds no new row in normal use.
                if (channelRow.IsNewRow) continue;

                var channelJToken = CheckChannel(channelRow);
                if (channelJToken == null)
                {
                    // Clearing makes the Count test below fail, so the caller gets null rather
                    // than a partial list. Stopping at the first bad row means at most one message
                    // box is shown per check.
                    result.Clear();
                    channelJToken = null;
                    break;
                }

                // 从前往后, 依次排序
                result.Add(channelJToken);
            }

            if (result != null && result.Count > 0)
            {
                // Example: rows shown with OrderNumber 9, 2, 0 come back as 0, 2, 9. OrderBy keeps
                // rows with equal numbers in the order shown.
                return new JArray(result.OrderBy(channel => channel.Value<int>("OrderNumber")));
            }
            return null;
        }

        /// <summary>
        /// Turns one row into {Name, ChannelType, OrderNumber}. Returns null when the row has no
        /// type cell or no chosen type, and only the missing type is reported to the user.
        /// </summary>
        private JToken CheckChannel(DataGridViewRow row)
        {
            JToken channelResult = null; // 通道参数

            if (row == null) return channelResult;
            if (row.IsNewRow) return channelResult;


            // OrderNumber is taken from the channel token in Tag, so sorting the rows does not
            // change which channel a type belongs to. The row index is used only without a token.
            JToken rowChannelJToken = row.Tag as JToken;
            int orderNumber = rowChannelJToken != null ? rowChannelJToken.Value<int>("OrderNumber") : row.Index;


            string channelName = null;
            // The name column is read-only, so this is the token's Name or the generated CHI/CHQ
            // name.
            var channelNameCell = row.Cells[(int)ChannelColumn.ChannelName] as DataGridViewTextBoxCell;
            if (channelNameCell != null)
            {
                channelName = channelNameCell.Value as string;
            }


            var channelTypeCell = row.Cells[(int)ChannelColumn.ChannelType] as DataGridViewComboBoxCell;
            if (channelTypeCell == null)
            {
                log.Error("无法获取通道类型单元格");
                return channelResult;
            }
            // An empty choice shows the message and returns null, and that null ends
            // CheckChannelList's loop.
            string channelType = channelTypeCell.ChosenValue() as string;
            if (string.IsNullOrEmpty(channelType))
            {
                MessageBox.Show(GUIStack.Peek(), ChannelTypeNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return channelResult;
            }


            channelResult = new JObject();
            channelResult["Name"] = channelName; // 通道名称未设置时可为null
            channelResult["ChannelType"] = channelType;
            channelResult["OrderNumber"] = orderNumber;

            return channelResult;
        }

        /// <summary>
        /// Runs only for selections the user makes, since RenderUI shields its own. Clears the
        /// grid, then for a chosen name loads the definition from the cache or the server, sets the
        /// status and renders the definition's ChannelList. Picking any group, even the saved one,
        /// therefore shows the definition's channels, not the channels saved in Tag.
        /// </summary>
        private void categoryCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;


            dataGridView.SuspendLayout();
            // Cleared before the lookup, so an empty selection or a failed fetch leaves an empty
            // grid.
            dataGridView.Rows.Clear();


            var categoryName = categoryCBB.SelectedItem as string;
            if (!string.IsNullOrEmpty(categoryName))
            {
                JToken moduleJToken = null;
                if (__ModuleTypeNameDictionary.ContainsKey(categoryName))
                {
                    moduleJToken = __ModuleTypeNameDictionary[categoryName];
                }
                else
                {
                    log.Debug("调用硬件配置模块获取DX通道分组");
                    ServerClient.CreateRequest("/Hardware/Channel/DX/GetGroupByName", categoryName).
                        Success((groupObject) =>
                        {
                            log.Debug("硬件配置模块成功获取DX通道分组");
                            moduleJToken = groupObject as JToken;
                        }).
                        Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取DX通道分组");
                        }).
                        Request();
                    if (moduleJToken != null)
                    {
                        __ModuleTypeNameDictionary.Add(categoryName, moduleJToken);
                    }
                }
                if (moduleJToken != null)
                {
                    JToken oldGroupJToken = this.Tag as JToken;
                    // The status reads configured only when the chosen name equals the saved
                    // ModuleTypeName. Otherwise it is blanked.
                    if (oldGroupJToken == null)
                    {
                        statusTB.Text = null;
                    }
                    else
                    {
                        string oldModuleTypeName = oldGroupJToken.Value<string>("ModuleTypeName");
                        if (oldModuleTypeName == categoryName)
                        {
                            statusTB.Text = ConfiguredText;
                        }
                        else
                        {
                            statusTB.Text = null;
                        }
                    }

                    string category = moduleJToken.Value<string>("Category");
                    string moduleType = moduleJToken.Value<string>("ModuleType");

                    JArray channelJArray = moduleJToken["ChannelList"] as JArray;
                    // The definition's ModuleType drives each row's type list, as it does in
                    // RenderUI.
                    RenderChannelList(moduleType, channelJArray);
                }
            }

            dataGridView.ResumeLayout(true);

            ShieldEvent = false;
        }

        /// <summary>
        /// Refreshes a row's description after its type changes. Only the type column of a row that
        /// holds a channel token in Tag is handled. Header events (row index -1) and all other
        /// cells fall through without any request.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;


            int rowIndex = e.RowIndex;
            if (e.ColumnIndex == (int)ChannelColumn.ChannelType && rowIndex >= 0)
            {
                var currentRow = dataGridView.Rows[rowIndex];
                JToken channelJToken = null;
                if (currentRow != null && !currentRow.IsNewRow)
                {
                    channelJToken = currentRow.Tag as JToken;
                }

                DataGridViewComboBoxCell channelTypeCell = null;
                if (channelJToken != null)
                {
                    channelTypeCell = currentRow.Cells[(int)ChannelColumn.ChannelType] as DataGridViewComboBoxCell;
                }
                if (channelTypeCell != null)
                {
                    // The new type code is read back the same way CheckChannel reads it.
                    string channelType = channelTypeCell.ChosenValue() as string;
                    if (string.IsNullOrEmpty(channelType))
                    {
                        log.Error("无法获取修改后的通道类型");
                    }
                    else
                    {
                        var categoryName = categoryCBB.SelectedItem as string;
                        if (!string.IsNullOrEmpty(categoryName))
                        {
                            JToken moduleJToken = null;
                            // Normally a cache hit, since the grid was filled from this name's
                            // definition. The server path covers a miss.
                            if (__ModuleTypeNameDictionary.ContainsKey(categoryName))
                            {
                                moduleJToken = __ModuleTypeNameDictionary[categoryName];
                            }
                            else
                            {
                                log.Debug("调用硬件配置模块获取通道分组");
                                ServerClient.CreateRequest("/Hardware/Channel/DX/GetGroupByName", categoryName).
                                    Success((groupObject) =>
                                    {
                                        log.Debug("硬件配置模块成功获取通道分组");
                                        moduleJToken = groupObject as JToken;
                                    }).
                                    Error((ex) =>
                                    {
                                        log.Error(ex, "硬件配置模块未能成功获取通道分组");
                                    }).
                                    Request();
                                if (moduleJToken != null)
                                {
                                    __ModuleTypeNameDictionary.Add(categoryName, moduleJToken);
                                }
                            }
                            if (moduleJToken != null)
                            {
                                string category = moduleJToken.Value<string>("Category");
                                string moduleType = moduleJToken.Value<string>("ModuleType");

                                // IO类型, 1表示DO/DI, 2表示AO/AI
                                string ioType = null;
                                // Same split as RenderChannelList: above 7 is output. The two must
                                // stay in step, or this lookup would ask for the wrong IO type.
                                int orderNumber = channelJToken.Value<int>("OrderNumber");
                                if (orderNumber > 7)
                                {
                                    ioType = ChannelIOTypeEnum.Output;
                                }
                                else
                                {
                                    ioType = ChannelIOTypeEnum.Input;
                                }


                                #region 修改通道信息

                                log.Debug("调用配置模块获取通道类型");
                                JToken channelTypeJToken = null;
                                JObject channelTypeParam = new JObject();
                                channelTypeParam["ModuleType"] = moduleType;
                                channelTypeParam["IOType"] = ioType;
                                channelTypeParam["ChannelType"] = channelType;
                                // Asks for the single chosen type. When this fails, the old
                                // description stays in the cell.
                                ServerClient.CreateRequest("/Config/GetChannelType", channelTypeParam).
                                    Success((channelTypeObject) =>
                                    {
                                        log.Debug("配置模块成功获取通道类型");
                                        channelTypeJToken = channelTypeObject as JToken;
                                    }).
                                    Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取通道类型");
                                    }).
                                    Request();

                                if (channelTypeJToken == null)
                                {
                                    log.Error("获取获取通道类型: {ModuleType: [{0}], IOType: [{1}], ChannelType: [{2}]}", moduleType, ioType, channelType);
                                }
                                else
                                {
                                    string channelTypeDescription = channelTypeJToken.Value<string>("Description");
                                    var channelDescriptionCell = currentRow.Cells[(int)ChannelColumn.ChannelDescription] as DataGridViewTextBoxCell;
                                    if (channelDescriptionCell != null)
                                    {
                                        // The write raises CellValueChanged again, and ShieldEvent
                                        // makes that nested call return at once.
                                        channelDescriptionCell.Value = channelTypeDescription;
                                    }
                                }

                                #endregion
                            }
                        }
                    }
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Disposes the designer container, then lets the base class dispose the control and its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a two-row table with a strip of three label and field pairs (position,
        /// group, status) above the grid. The position and status boxes are read-only, and the
        /// group combo is DropDownList. The grid allows no added or deleted rows, and only its type
        /// column is editable. The rows can be re-sorted, which is why CheckChannel takes
        /// OrderNumber from Tag. Both change handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXChannelGroupAPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.positionLBPanel = new System.Windows.Forms.Panel();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionTBPanel = new System.Windows.Forms.Panel();
            this.positionTB = new System.Windows.Forms.TextBox();
            this.categoryLBPanel = new System.Windows.Forms.Panel();
            this.categoryLB = new System.Windows.Forms.Label();
            this.categoryTBPanel = new System.Windows.Forms.Panel();
            this.categoryCBB = new System.Windows.Forms.ComboBox();
            this.statusLBPanel = new System.Windows.Forms.Panel();
            this.statusLB = new System.Windows.Forms.Label();
            this.statusTBPanel = new System.Windows.Forms.Panel();
            this.statusTB = new System.Windows.Forms.TextBox();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ChannelNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ChannelDescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.positionLBPanel.SuspendLayout();
            this.positionTBPanel.SuspendLayout();
            this.categoryLBPanel.SuspendLayout();
            this.categoryTBPanel.SuspendLayout();
            this.statusLBPanel.SuspendLayout();
            this.statusTBPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.dataGridView, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.positionLBPanel, 0, 0);
            this.topTLP.Controls.Add(this.positionTBPanel, 1, 0);
            this.topTLP.Controls.Add(this.categoryLBPanel, 2, 0);
            this.topTLP.Controls.Add(this.categoryTBPanel, 3, 0);
            this.topTLP.Controls.Add(this.statusLBPanel, 4, 0);
            this.topTLP.Controls.Add(this.statusTBPanel, 5, 0);
            this.topTLP.Name = "topTLP";
            // 
            // positionLBPanel
            // 
            this.positionLBPanel.Controls.Add(this.positionLB);
            resources.ApplyResources(this.positionLBPanel, "positionLBPanel");
            this.positionLBPanel.Name = "positionLBPanel";
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionTBPanel
            // 
            this.positionTBPanel.Controls.Add(this.positionTB);
            resources.ApplyResources(this.positionTBPanel, "positionTBPanel");
            this.positionTBPanel.Name = "positionTBPanel";
            // 
            // positionTB
            // 
            resources.ApplyResources(this.positionTB, "positionTB");
            this.positionTB.Name = "positionTB";
            this.positionTB.ReadOnly = true;
            // 
            // categoryLBPanel
            // 
            this.categoryLBPanel.Controls.Add(this.categoryLB);
            resources.ApplyResources(this.categoryLBPanel, "categoryLBPanel");
            this.categoryLBPanel.Name = "categoryLBPanel";
            // 
            // categoryLB
            // 
            resources.ApplyResources(this.categoryLB, "categoryLB");
            this.categoryLB.Name = "categoryLB";
            // 
            // categoryTBPanel
            // 
            this.categoryTBPanel.Controls.Add(this.categoryCBB);
            resources.ApplyResources(this.categoryTBPanel, "categoryTBPanel");
            this.categoryTBPanel.Name = "categoryTBPanel";
            // 
            // categoryCBB
            // 
            resources.ApplyResources(this.categoryCBB, "categoryCBB");
            this.categoryCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryCBB.FormattingEnabled = true;
            this.categoryCBB.Name = "categoryCBB";
            this.categoryCBB.SelectedIndexChanged += new System.EventHandler(this.categoryCBB_SelectedIndexChanged);
            // 
            // statusLBPanel
            // 
            this.statusLBPanel.Controls.Add(this.statusLB);
            resources.ApplyResources(this.statusLBPanel, "statusLBPanel");
            this.statusLBPanel.Name = "statusLBPanel";
            // 
            // statusLB
            // 
            resources.ApplyResources(this.statusLB, "statusLB");
            this.statusLB.Name = "statusLB";
            // 
            // statusTBPanel
            // 
            this.statusTBPanel.Controls.Add(this.statusTB);
            resources.ApplyResources(this.statusTBPanel, "statusTBPanel");
            this.statusTBPanel.Name = "statusTBPanel";
            // 
            // statusTB
            // 
            resources.ApplyResources(this.statusTB, "statusTB");
            this.statusTB.Name = "statusTB";
            this.statusTB.ReadOnly = true;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ChannelNameColumn,
            this.ChannelTypeColumn,
            this.ChannelDescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            this.dataGridView.EditingControlShowing += System.Windows.Forms.DataGridViewComboBoxCellValue.OpenAtShownItem;
            // 
            // ChannelNameColumn
            // 
            resources.ApplyResources(this.ChannelNameColumn, "ChannelNameColumn");
            this.ChannelNameColumn.Name = "ChannelNameColumn";
            this.ChannelNameColumn.ReadOnly = true;
            // 
            // ChannelTypeColumn
            // 
            resources.ApplyResources(this.ChannelTypeColumn, "ChannelTypeColumn");
            this.ChannelTypeColumn.Name = "ChannelTypeColumn";
            this.ChannelTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ChannelTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ChannelDescriptionColumn
            // 
            this.ChannelDescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ChannelDescriptionColumn, "ChannelDescriptionColumn");
            this.ChannelDescriptionColumn.Name = "ChannelDescriptionColumn";
            this.ChannelDescriptionColumn.ReadOnly = true;
            // 
            // DXChannelGroupAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "DXChannelGroupAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.positionLBPanel.ResumeLayout(false);
            this.positionLBPanel.PerformLayout();
            this.positionTBPanel.ResumeLayout(false);
            this.positionTBPanel.PerformLayout();
            this.categoryLBPanel.ResumeLayout(false);
            this.categoryLBPanel.PerformLayout();
            this.categoryTBPanel.ResumeLayout(false);
            this.statusLBPanel.ResumeLayout(false);
            this.statusLBPanel.PerformLayout();
            this.statusTBPanel.ResumeLayout(false);
            this.statusTBPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel positionLBPanel;
        private System.Windows.Forms.Panel positionTBPanel;
        private System.Windows.Forms.Panel categoryLBPanel;
        private System.Windows.Forms.Panel categoryTBPanel;
        private System.Windows.Forms.Panel statusLBPanel;
        private System.Windows.Forms.Panel statusTBPanel;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.Label categoryLB;
        private System.Windows.Forms.Label statusLB;
        /// <summary>
        /// Read-only to the user. Check requires its trimmed text to be non-empty.
        /// </summary>
        private System.Windows.Forms.TextBox positionTB;
        /// <summary>
        /// Holds the group names loaded by RenderUI. Its selection drives the grid contents and
        /// Check.
        /// </summary>
        private System.Windows.Forms.ComboBox categoryCBB;
        /// <summary>
        /// Shows the configured or not-configured state. The selection handler blanks it for any
        /// group other than the saved one.
        /// </summary>
        private System.Windows.Forms.TextBox statusTB;
        /// <summary>
        /// Its columns follow ChannelColumn: name, type, description.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn ChannelTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelDescriptionColumn;
    }
}

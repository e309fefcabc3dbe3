/*
 * Shows one channel group slot: a read-only position, a drop-down of channel group module type
 * names fetched from the hardware service, and a grid with one row per channel whose type is
 * picked from a list fetched from the config service. RenderUI fills the page from the configured
 * group held in Tag. Picking another group rebuilds the grid from that group's definition, and
 * editing a type refreshes its description. Group definitions are cached by module type name in a
 * dictionary shared by RenderUI, both change handlers and Check. Check turns the page back into
 * JSON, and ShieldEvent keeps the change handlers from reacting to the page's own updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// The interfaces give the page its life cycle. Initialization loads the texts, RenderUI fills
    /// the page, Check reads it back and CloseUI releases the references. Tag and Position are read
    /// by RenderUI and Check, so they must be set before those calls.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ChannelGroupAPageControl", Type = typeof(ChannelGroupAPageControl))]
    public class ChannelGroupAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Every call site reads the value its Success callback stored right after Request()
        /// returns, so the page relies on Request() running the Success or Error callback before it
        /// returns. Nothing in this class assigns the field except CloseUI, which clears it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUIStack.Peek() supplies the owner window for the error boxes shown by Check and
        /// CheckChannel.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Maps a module type name to its group definition from /Hardware/Channel/GetGroupByName.
        /// Only non-null answers are stored, so a failed lookup is asked again next time. Check
        /// reads only from this cache and never fetches, so a group must have been loaded by
        /// RenderUI or by a selection change before Check can accept it.
        /// </summary>
        private Dictionary<string, JToken> __ModuleTypeNameDictionary = new Dictionary<string, JToken>();

        private IContainer components = null;

        private TableLayoutPanel centerTLP;

        private TableLayoutPanel topTLP;

        private Panel positionLBPanel;

        private Panel positionTBPanel;

        private Panel categoryLBPanel;

        private Panel categoryTBPanel;

        private Panel statusLBPanel;

        private Panel statusTBPanel;

        private Label positionLB;

        private Label categoryLB;

        private Label statusLB;

        private TextBox positionTB;

        private ComboBox categoryCBB;

        private TextBox statusTB;

        private DataGridView dataGridView;

        private DataGridViewTextBoxColumn ChannelNameColumn;

        private DataGridViewComboBoxColumn ChannelTypeColumn;

        private DataGridViewTextBoxColumn ChannelDescriptionColumn;

        public ChannelGroupAPageControl()
        {
            InitializeComponent();
            // The page's own binding context, made before any edit: under Mono the first type cell
            // edited would otherwise make it on binding its list, and the grid, rebinding, would
            // commit the cell with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// The getter trims the text. The text box is read-only, so this setter is the only way the
        /// position changes, and Check refuses a value that is empty after trimming.
        /// </summary>
        [ToolboxItem(false)]
        public string Position
        {
            get
            {
                return positionTB.Text.Trim();
            }
            set
            {
                positionTB.Text = value;
            }
        }

        /// <summary>
        /// Raised while the page itself changes the drop-down or the grid, so that
        /// categoryCBB_SelectedIndexChanged and dataGridView_CellValueChanged return at once. Each
        /// of those handlers also raises it while working, so its own edits do not call back into
        /// either handler.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// This and the translated texts below stay null until Initialization fills them.
        /// </summary>
        private string NoExistText = null;

        private string NotConfiguredText = null;

        private string ConfiguredText = null;

        private string NoMatchText = null;

        private string EmptyText = null;

        private string NotConfigurableText = null;

        private string ErrorText = null;

        private string PositionNULLText = null;

        private string ChannelTypeNULLText = null;

        /// <summary>
        /// Must run before RenderUI. RenderUI adds EmptyText as the first drop-down item, and Check
        /// and the selection handler compare the selected item with EmptyText to recognise that no
        /// group is chosen.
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
        /// Rebuilds the drop-down and the grid from scratch. The group list always starts with
        /// EmptyText. When Tag holds a JToken, that token is the configured group: its
        /// ModuleTypeName is selected and its ChannelList fills the grid. ShieldEvent is raised for
        /// the whole method, so setting SelectedIndex or SelectedItem does not run the selection
        /// handler, which would refill the grid from the group definition instead.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            dataGridView.SuspendLayout();

            categoryCBB.SuspendLayout();

            {
                // Items is cleared before EmptyText is added, so index 0 is always the empty entry
                // that is selected below when there is no Tag.
                dataGridView.Rows.Clear();

                categoryCBB.Items.Clear();

                categoryCBB.Items.Add(EmptyText);

                // 获取通道分组列表
                {
                    log.Debug("调用硬件配置模块获取通道分组列表");

                    JArray groupJArray = null;

                    // A failed request or a non-array answer leaves groupJArray null, and the
                    // drop-down then holds only EmptyText.
                    ServerClient.CreateRequest("/Hardware/Channel/GetGroupList", null)
                    .Success((object groupListObject) =>
                    {
                        log.Debug("硬件配置模块成功获取通道分组列表");

                        groupJArray = groupListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取通道分组列表");
                    })
                    .Request();

                    if (groupJArray == null)
                    {

                    }
                    else if (groupJArray.Count > 0)
                    {
                        // Each entry becomes one drop-down item, in server order. These names are
                        // the module type names that are later matched against Tag and used as
                        // cache keys.
                        List<string> groupList = groupJArray.ToObject<List<string>>();

                        if (groupList != null && groupList.Count > 0)
                        {
                            foreach (string group in groupList)
                            {
                                categoryCBB.Items.Add(group);
                            }
                        }
                    }
                }

                {
                    // Tag should hold a JToken with ModuleTypeName and ChannelList. A null Tag or
                    // any other object counts as not configured.
                    JToken groupJToken1 = Tag as JToken;

                    if (groupJToken1 == null)
                    {
                        categoryCBB.SelectedIndex = 0;
                        statusTB.Text = NotConfiguredText;
                    }
                    else
                    {
                        string moduleTypeName = groupJToken1.Value<string>("ModuleTypeName");

                        // A Tag without ModuleTypeName is only logged. Nothing is selected, the
                        // grid stays empty and the status text is not set.
                        if (string.IsNullOrEmpty(moduleTypeName))
                        {
                            log.Error("无法获取通道分组的模块类型名称");
                        }
                        else
                        {
                            // 获取通道分组
                            JToken groupJToken2 = null;

                            // A cached definition saves the server request. Otherwise the answer
                            // is stored below, but only when it is not null.
                            if (__ModuleTypeNameDictionary.ContainsKey(moduleTypeName))
                            {
                                groupJToken2 = __ModuleTypeNameDictionary[moduleTypeName];
                            }
                            else
                            {
                                log.Debug("调用硬件配置模块获取通道分组");

                                ServerClient.CreateRequest("/Hardware/Channel/GetGroupByName", moduleTypeName)
                                .Success((object groupObject) =>
                                {
                                    log.Debug("硬件配置模块成功获取通道分组");

                                    groupJToken2 = groupObject as JToken;
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "硬件配置模块未能成功获取通道分组");
                                })
                                .Request();

                                if (groupJToken2 == null)
                                {

                                }
                                else
                                {
                                    __ModuleTypeNameDictionary.Add(moduleTypeName, groupJToken2);
                                }
                            }

                            // If the definition cannot be fetched, nothing is selected, the grid
                            // stays empty and the status text is left unchanged.
                            if (groupJToken2 == null)
                            {

                            }
                            else
                            {
                                string category = groupJToken2.Value<string>("Category");

                                string moduleType = groupJToken2.Value<string>("ModuleType");

                                string ioType = null;
                                // Category decides the IO direction sent to the config service: AI
                                // and DI become Input, and AO and DO become Output. Any other or
                                // absent Category leaves ioType null, and the group is logged and
                                // not shown.
                                switch (category)
                                {
                                    case "AI":
                                        ioType = ChannelIOTypeEnum.Input;
                                        break;
                                    case "DI":
                                        ioType = ChannelIOTypeEnum.Input;
                                        break;
                                    case "AO":
                                        ioType = ChannelIOTypeEnum.Output;
                                        break;
                                    case "DO":
                                        ioType = ChannelIOTypeEnum.Output;
                                        break;
                                    default:
                                        ioType = null;
                                        break;
                                }

                                if (string.IsNullOrEmpty(ioType))
                                {
                                    log.Error("无法识别的通道分组的分类: Category: {0}", category);
                                }
                                else
                                {
                                    // The definition supplies only ModuleType and the category.
                                    // The rows come from Tag's own ChannelList, which holds the
                                    // saved channels and their saved types.
                                    categoryCBB.SelectedItem = moduleTypeName;

                                    statusTB.Text = ConfiguredText;

                                    JArray channelJArray = groupJToken1["ChannelList"] as JArray;

                                    RenderChannelList(moduleType, ioType, channelJArray);
                                }
                            }
                        }
                    }
                }
            }

            // Layout resumes and ShieldEvent drops only after every item and row is in place, so
            // none of the changes above reached the change handlers.
            categoryCBB.ResumeLayout(true);

            dataGridView.ResumeLayout(true);

            ShieldEvent = false;
        }

        /// <summary>
        /// Empties and drops the cache and the service references. RenderUI, Check and both change
        /// handlers use these without null checks, so none of them may run after CloseUI.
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
        /// Returns null when the page cannot be saved. It returns {"Check": true} alone when no
        /// group is chosen. Otherwise it returns {"Check": true, "UpdateGroupParam": {...}} holding
        /// the group's four channel counts, the position text and the checked channel list. For
        /// example, group "X" with position "3" and two valid rows gives ModuleTypeName "X",
        /// PositionName "3" and a two-element ChannelList ordered by OrderNumber.
        /// </summary>
        public JToken Check()
        {
            JToken result = null;

            JToken updateGroupParamJToken = null;

            // SelectedItem is null when nothing is selected, and that case is treated like the
            // empty entry: the page checks as valid with nothing to update.
            string moduleTypeName = categoryCBB.SelectedItem as string;

            if (string.IsNullOrEmpty(moduleTypeName) || moduleTypeName == EmptyText)
            {
                result = new JObject();

                result["Check"] = true;
            }
            else
            {
                JToken groupJToken = null;

                // Only the cache is consulted. A name whose lookup failed earlier is logged and
                // Check returns null.
                if (__ModuleTypeNameDictionary.ContainsKey(moduleTypeName))
                {
                    groupJToken = __ModuleTypeNameDictionary[moduleTypeName];
                }

                if (groupJToken == null)
                {
                    log.Error("无法识别的通道分组的模块类型: ModuleTypeName: " + moduleTypeName);
                }
                else
                {
                    // The counts are copied from the cached group definition into the update, not
                    // taken from the grid.
                    int doCount = groupJToken.Value<int>("DOCount");

                    int diCount = groupJToken.Value<int>("DICount");

                    int aoCount = groupJToken.Value<int>("AOCount");

                    int aiCount = groupJToken.Value<int>("AICount");

                    int fireSort = 0;

                    string posiName = positionTB.Text.Trim();

                    // An empty or blank position stops the check with an error box and a null
                    // result, before any row is looked at.
                    if (string.IsNullOrEmpty(posiName))
                    {
                        MessageBox.Show(GUIStack.Peek(), PositionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return result;
                    }
                    else
                    {
                        try
                        {
                            fireSort = int.Parse(posiName);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法将字符串转化为数字");
                        }


                        // 检查通道列表
                        JArray channelJArray = CheckChannelList();

                        // CheckChannelList gives null for an empty grid or when any row has no
                        // chosen type; that row has already shown its error box. In both cases
                        // Check returns null.
                        if (channelJArray == null)
                        {

                        }
                        else
                        {
                            if (channelJArray.Count < 1)
                            {

                            }
                            else
                            {
                                // PositionName is the trimmed text itself, not a number parsed
                                // from it.
                                updateGroupParamJToken = new JObject();

                                updateGroupParamJToken["ModuleTypeName"] = moduleTypeName;

                                updateGroupParamJToken["DOCount"] = doCount;

                                updateGroupParamJToken["DICount"] = diCount;

                                updateGroupParamJToken["AOCount"] = aoCount;

                                updateGroupParamJToken["AICount"] = aiCount;

                                updateGroupParamJToken["PositionName"] = posiName;

                                updateGroupParamJToken["ChannelList"] = channelJArray;

                                result = new JObject();

                                result["Check"] = true;

                                result["UpdateGroupParam"] = updateGroupParamJToken;
                            }
                        }
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Appends one row per saved channel. It never clears the grid, so both callers clear Rows
        /// first. A null or empty list adds nothing. Each row keeps its channel token in Tag, and
        /// CheckChannel later reads OrderNumber from there. Each row makes its own request for the
        /// type list, so a group of n channels costs n requests.
        /// </summary>
        private void RenderChannelList(string moduleType, string ioType, JArray channelJArray)
        {
            if (channelJArray == null)
            {
                return;
            }

            if (channelJArray.Count < 1)
            {
                return;
            }

            foreach (JToken channelJToken in channelJArray)
            {
                DataGridViewRow row = new DataGridViewRow();

                row.Tag = channelJToken;

                string channelName = channelJToken.Value<string>("Name");

                string channelType = channelJToken.Value<string>("ChannelType");

                int orderNumber = channelJToken.Value<int>("OrderNumber");

                // An empty or absent name is shown as "CH" plus OrderNumber; for example,
                // OrderNumber 4 gives "CH4". CheckChannel later returns this shown text as the
                // channel's Name.
                if (string.IsNullOrEmpty(channelName))
                {
                    channelName = "CH" + orderNumber.ToString();
                }

                // 通道名称
                {
                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();

                    nameCell.Value = channelName;

                    // Cells go in at 0, 1 and 2 to match the name, type and description columns.
                    // CheckChannel and the value handler read them back by these indexes.
                    row.Cells.Insert(0, nameCell);
                }

                string channelTypeDescription = null;

                // 通道类型
                {
                    DataGridViewComboBoxCell typeCell = new DataGridViewComboBoxCell();

                    // Each row gets its own table of options. The channel's current ChannelType is
                    // part of the request, so two channels of one group may be offered different
                    // lists.
                    DataTable dataTable = new DataTable();
            
                    dataTable.Columns.Add("Name");

                    dataTable.Columns.Add("Value");

                    dataTable.Columns.Add("Description");

                    {
                        log.Debug("调用配置模块获取通道类型列表");

                        JArray channelTypeJArray = null;

                        JToken getChannelTypeJToken = new JObject(); ;

                        getChannelTypeJToken["ModuleType"] = moduleType;

                        getChannelTypeJToken["IOType"] = ioType;

                        getChannelTypeJToken["ChannelType"] = channelType;

                        ServerClient.CreateRequest("/Config/GetChannelTypeList", getChannelTypeJToken)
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

                        // Without a type list the cell is bound to an empty table, no option
                        // matches the current type and the description stays null.
                        if (channelTypeJArray == null || channelTypeJArray.Count < 1)
                        {
                            log.Error("获取获取通道类型列表: {ModuleType: [{0}], IOType: [{1}], ChannelType: [{2}]}", moduleType, ioType, channelType);
                        }
                        else
                        {
                            foreach (JToken channelTypeJToken in channelTypeJArray)
                            {
                                string name = channelTypeJToken.Value<string>("Name");

                                string valuePart = channelTypeJToken.Value<string>("Value");

                                string description = channelTypeJToken.Value<string>("Description");

                                DataRow dataRow = dataTable.NewRow();

                                dataRow["Name"] = name;

                                dataRow["Value"] = valuePart;

                                dataRow["Description"] = description;

                                dataTable.Rows.Add(dataRow);
                                //过滤
                                if (channelType == valuePart)
                                {
                                    // The description shown is that of the option whose Value
                                    // equals the stored ChannelType. If several options match, the
                                    // last one wins.
                                    channelTypeDescription = description;
                                }
                            }
                        }
                    }
                    // DisplayMember and ValueMember are set before DataSource. CheckChannel reads the
                    // Value through ChosenValue(), as a pick under Mono keeps the type's Name.
                    typeCell.DisplayMember = "Name";

                    typeCell.ValueMember = "Value";

                    typeCell.DataSource = dataTable;

                    // Assigning Value after DataSource selects the option whose Value matches the
                    // channel's current type (under Mono the cell holds that option's Name).
                    typeCell.Value = typeCell.ValueFor(channelType);

                    row.Cells.Insert(1, typeCell);
                }

                // 通道类型描述
                {
                    DataGridViewTextBoxCell typeDescriptionCell = new DataGridViewTextBoxCell();

                    typeDescriptionCell.Value = channelTypeDescription;

                    row.Cells.Insert(2, typeDescriptionCell);
                }

                // Both callers keep ShieldEvent raised while rows are added, so the initial type
                // values do not start the description lookup in dataGridView_CellValueChanged.
                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns the channels in OrderNumber order, however the grid is sorted, or null if the
        /// grid is empty or any row fails CheckChannel. A single failing row discards the whole
        /// list, so a partial list is never sent.
        /// </summary>
        private JArray CheckChannelList()
        {
            JArray result = null;

            DataGridViewRowCollection rows = dataGridView.Rows;

            if (rows == null)
            {

            }
            else if (rows.Count > 0)
            {
                result = new JArray();

                foreach (DataGridViewRow row in rows)
                {
                    // The placeholder row for new entries carries no channel and is skipped rather
                    // than failing the check.
                    if (row.IsNewRow)
                    {
                        continue;
                    }

                    JToken channelJToken = CheckChannel(row);

                    if (channelJToken == null)
                    {
                        result.Clear();

                        result = null;

                        break;
                    }
                    else
                    {
                        result.Add(channelJToken);
                    }
                }
            }

            if (result != null && result.Count > 0)
            {
                // OrderBy is stable, so rows sharing an OrderNumber keep their grid order. For
                // example, rows showing OrderNumbers 2, 0, 1 after a sort by type come out as 0,
                // 1, 2.
                return new JArray(result.OrderBy(channel => channel.Value<int>("OrderNumber")));
            }

            return null;
        }

        /// <summary>
        /// Builds {Name, ChannelType, OrderNumber} for one row. It returns null for a null or
        /// placeholder row, for a row without a combo cell in column 1, or for a row whose type is
        /// empty. The last case also shows an error box, and because CheckChannelList stops at the
        /// first null, a grid with several such rows shows a single box.
        /// </summary>
        private JToken CheckChannel(DataGridViewRow row)
        {
            JToken result = null;

            if (row == null)
            {

            }
            else
            {
                if (row.IsNewRow)
                {

                }
                else
                {
                    // OrderNumber is taken from the channel token stored in the row's Tag, so
                    // sorting the grid does not change it. The row index is used only without a token.
                    JToken rowChannelJToken = row.Tag as JToken;

                    var index = rowChannelJToken != null ? rowChannelJToken.Value<int>("OrderNumber") : row.Index;

                    string name = null;

                    // Name is whatever the read-only name cell holds, including the "CH" default.
                    // A non-string value leaves it null, and it is sent as null.
                    DataGridViewTextBoxCell nameCell = row.Cells[0] as DataGridViewTextBoxCell;

                    if (nameCell != null)
                    {
                        name = nameCell.Value as string;
                    }

                    DataGridViewComboBoxCell typeCell = row.Cells[1] as DataGridViewComboBoxCell;
              
                    if (typeCell == null)
                    {
                        log.Error("无法获取通道类型单元格");
                    }
                    else
                    {
                        // The stored ChannelType is the option's Value, the same key that
                        // RenderChannelList compared against and sent to the config service.
                        string channelType = typeCell.ChosenValue() as string;

                        if (string.IsNullOrEmpty(channelType))
                        {
                            MessageBox.Show(GUIStack.Peek(), ChannelTypeNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {

                            result = new JObject();

                            result["Name"] = name;

                            result["ChannelType"] = channelType;

                            result["OrderNumber"] = index;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs on a user pick; RenderUI keeps ShieldEvent raised around its own changes. The
        /// handler always clears the grid. For a real group it loads the definition through the
        /// cache and refills the grid from the definition's ChannelList rather than Tag's. The
        /// status reads ConfiguredText only when the pick equals Tag's ModuleTypeName, and
        /// otherwise it is cleared.
        /// </summary>
        private void categoryCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                dataGridView.SuspendLayout();

                dataGridView.Rows.Clear();

                {
                    string moduleTypeName = categoryCBB.SelectedItem as string;

                    // With nothing selected, the only effect is the cleared grid.
                    if (string.IsNullOrEmpty(moduleTypeName))
                    {

                    }
                    else
                    {
                        // Choosing the empty entry leaves the grid empty and clears the status
                        // text.
                        if (moduleTypeName == EmptyText)
                        {
                            statusTB.Text = null;
                        }
                        else
                        {
                            // 获取通道分组
                            JToken groupJToken = null;

                            if (__ModuleTypeNameDictionary.ContainsKey(moduleTypeName))
                            {
                                groupJToken = __ModuleTypeNameDictionary[moduleTypeName];
                            }
                            else
                            {
                                log.Debug("调用硬件配置模块获取通道分组");

                                ServerClient.CreateRequest("/Hardware/Channel/GetGroupByName", moduleTypeName)
                                .Success((object groupObject) =>
                                {
                                    log.Debug("硬件配置模块成功获取通道分组");

                                    groupJToken = groupObject as JToken;
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "硬件配置模块未能成功获取通道分组");
                                })
                                .Request();

                                if (groupJToken == null)
                                {

                                }
                                else
                                {
                                    __ModuleTypeNameDictionary.Add(moduleTypeName, groupJToken);
                                }
                            }

                            // If the definition cannot be fetched, the grid stays empty and the
                            // status text keeps its previous value.
                            if (groupJToken == null)
                            {

                            }
                            else
                            {
                                {
                                    // Tag is read again here so the status compares the new pick
                                    // with the configured group.
                                    JToken groupJToken1 = Tag as JToken;

                                    if (groupJToken1 == null)
                                    {
                                        statusTB.Text = null;
                                    }
                                    else
                                    {
                                        string moduleTypeName1 = groupJToken1.Value<string>("ModuleTypeName");

                                        if (moduleTypeName1 == moduleTypeName)
                                        {
                                            statusTB.Text = ConfiguredText;
                                        }
                                        else
                                        {
                                            statusTB.Text = null;
                                        }
                                    }
                                }

                                string category = groupJToken.Value<string>("Category");

                                string moduleType = groupJToken.Value<string>("ModuleType");

                                string ioType = null;
                                switch (category)
                                {
                                    case "AI":
                                        ioType = ChannelIOTypeEnum.Input;
                                        break;
                                    case "DI":
                                        ioType = ChannelIOTypeEnum.Input;
                                        break;
                                    case "AO":
                                        ioType = ChannelIOTypeEnum.Output;
                                        break;
                                    case "DO":
                                        ioType = ChannelIOTypeEnum.Output;
                                        break;
                                    default:
                                        ioType = null;
                                        break;
                                }

                                // An unknown Category leaves the grid empty, although the status
                                // text above has already been updated.
                                if (string.IsNullOrEmpty(ioType))
                                {
                                    log.Error("无法识别的通道分组的分类: Category: {0}", category);
                                }
                                else
                                {
                                    JArray channelJArray = groupJToken["ChannelList"] as JArray;

                                    RenderChannelList(moduleType, ioType, channelJArray);
                                }
                            }
                        }
                    }
                }

                dataGridView.ResumeLayout(true);

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Acts only on the type column. After a type is picked, it asks /Config/GetChannelType for
        /// that type under the current group's module type and IO direction, then writes the
        /// returned Description into column 2. ShieldEvent is raised first, so writing the
        /// description cell does not re-enter this handler. Every early break leaves the outer
        /// switch and still reaches the reset of ShieldEvent below.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                {
                    int columnIndex = e.ColumnIndex;

                    switch (columnIndex)
                    {
                        case 1:
                            {
                                int rowIndex = e.RowIndex;

                                if (rowIndex < 0)
                                {

                                }
                                else
                                {
                                    DataGridViewRow row = dataGridView.Rows[rowIndex];

                                    if (row == null)
                                    {

                                    }
                                    else
                                    {
                                        if (row.IsNewRow)
                                        {

                                        }
                                        else
                                        {
                                            DataGridViewComboBoxCell typeCell = row.Cells[1] as DataGridViewComboBoxCell;

                                            if (typeCell == null)
                                            {

                                            }
                                            else
                                            {
                                                string channelType = typeCell.ChosenValue() as string;

                                                // An empty chosen value, such as a type cell with no
                                                // option selected, is only logged, and the
                                                // description is left as it was.
                                                if (string.IsNullOrEmpty(channelType))
                                                {
                                                    log.Error("无法获取修改后的通道类型");
                                                }
                                                else
                                                {
                                                    string moduleTypeName = categoryCBB.SelectedItem as string;

                                                    if (string.IsNullOrEmpty(moduleTypeName))
                                                    {
                                                        break;
                                                    }

                                                    JToken groupJToken = null;

                                                    // Same lookup as in RenderUI. Rows exist only after
                                                    // one of the fill paths has fetched and cached the
                                                    // selected group, so this is normally a cache hit.
                                                    if (__ModuleTypeNameDictionary.ContainsKey(moduleTypeName))
                                                    {
                                                        groupJToken = __ModuleTypeNameDictionary[moduleTypeName];
                                                    }
                                                    else
                                                    {
                                                        log.Debug("调用硬件配置模块获取通道分组");

                                                        ServerClient.CreateRequest("/Hardware/Channel/GetGroupByName", moduleTypeName)
                                                        .Success((object groupObject) =>
                                                        {
                                                            log.Debug("硬件配置模块成功获取通道分组");

                                                            groupJToken = groupObject as JToken;
                                                        })
                                                        .Error((Exception ex) =>
                                                        {
                                                            log.Error(ex, "硬件配置模块未能成功获取通道分组");
                                                        })
                                                        .Request();

                                                        if (groupJToken == null)
                                                        {

                                                        }
                                                        else
                                                        {
                                                            __ModuleTypeNameDictionary.Add(moduleTypeName, groupJToken);
                                                        }
                                                    }

                                                    // Without a definition the description cannot be
                                                    // looked up and stays as it was.
                                                    if (groupJToken == null)
                                                    {
                                                        break;
                                                    }

                                                    string category = groupJToken.Value<string>("Category");

                                                    string moduleType = groupJToken.Value<string>("ModuleType");

                                                    string ioType = null;
                                                    switch (category)
                                                    {
                                                        case "AI":
                                                            ioType = ChannelIOTypeEnum.Input;
                                                            break;
                                                        case "DI":
                                                            ioType = ChannelIOTypeEnum.Input;
                                                            break;
                                                        case "AO":
                                                            ioType = ChannelIOTypeEnum.Output;
                                                            break;
                                                        case "DO":
                                                            ioType = ChannelIOTypeEnum.Output;
                                                            break;
                                                        default:
                                                            ioType = null;
                                                            break;
                                                    }

                                                    if (string.IsNullOrEmpty(ioType))
                                                    {
                                                        log.Error("无法识别的通道分组的分类: Category: {0}", category);
                                                    }
                                                    else
                                                    {
                                                        log.Debug("调用配置模块获取通道类型");

                                                        JToken channelTypeJToken = null;

                                                        JToken getChannelTypeJToken = new JObject(); ;

                                                        getChannelTypeJToken["ModuleType"] = moduleType;

                                                        getChannelTypeJToken["IOType"] = ioType;

                                                        getChannelTypeJToken["ChannelType"] = channelType;

                                                        ServerClient.CreateRequest("/Config/GetChannelType", getChannelTypeJToken)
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

                                                        // When no type comes back, the request values are
                                                        // logged and the old description stays.
                                                        if (channelTypeJToken == null)
                                                        {
                                                            log.Error("获取获取通道类型: {ModuleType: [{0}], IOType: [{1}], ChannelType: [{2}]}", moduleType, ioType, channelType);
                                                        }
                                                        else
                                                        {
                                                            string description = channelTypeJToken.Value<string>("Description");

                                                            DataGridViewTextBoxCell typeDescriptionCell = row.Cells[2] as DataGridViewTextBoxCell;

                                                            if (typeDescriptionCell == null)
                                                            {

                                                            }
                                                            else
                                                            {
                                                                // This write raises CellValueChanged for column 2,
                                                                // which the raised ShieldEvent turns away.
                                                                typeDescriptionCell.Value = description;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Other columns need no work. The name and description columns are
                            // read-only, so only the type column changes through editing.
                            break;
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Disposes the designer's component container when it exists, then the base control
        /// together with its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top row of label and field pairs for position, group and status,
        /// above the channel grid. Sizes, texts and positions come from the control's resources.
        /// The code sets the behaviour the handlers rely on: only the type column is editable, the
        /// user cannot add or delete rows, and the group drop-down accepts only listed items.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelGroupAPageControl));

            centerTLP = new TableLayoutPanel();
            topTLP = new TableLayoutPanel();
            positionLBPanel = new Panel();
            positionLB = new Label();
            positionTBPanel = new Panel();
            positionTB = new TextBox();
            categoryLBPanel = new Panel();
            categoryLB = new Label();
            categoryTBPanel = new Panel();
            categoryCBB = new ComboBox();
            statusLBPanel = new Panel();
            statusLB = new Label();
            statusTBPanel = new Panel();
            statusTB = new TextBox();
            dataGridView = new DataGridView();
            ChannelNameColumn = new DataGridViewTextBoxColumn();
            ChannelTypeColumn = new DataGridViewComboBoxColumn();
            ChannelDescriptionColumn = new DataGridViewTextBoxColumn();
            centerTLP.SuspendLayout();
            topTLP.SuspendLayout();
            positionLBPanel.SuspendLayout();
            positionTBPanel.SuspendLayout();
            categoryLBPanel.SuspendLayout();
            categoryTBPanel.SuspendLayout();
            statusLBPanel.SuspendLayout();
            statusTBPanel.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();

            // centerTLP
            resources.ApplyResources(centerTLP, "centerTLP");
            centerTLP.Controls.Add(topTLP, 0, 0);
            centerTLP.Controls.Add(dataGridView, 0, 1);
            centerTLP.Name = "centerTLP";

            // topTLP
            resources.ApplyResources(topTLP, "topTLP");
            topTLP.Controls.Add(positionLBPanel, 0, 0);
            topTLP.Controls.Add(positionTBPanel, 1, 0);
            topTLP.Controls.Add(categoryLBPanel, 2, 0);
            topTLP.Controls.Add(categoryTBPanel, 3, 0);
            topTLP.Controls.Add(statusLBPanel, 4, 0);
            topTLP.Controls.Add(statusTBPanel, 5, 0);
            topTLP.Name = "topTLP";

            // positionLBPanel
            positionLBPanel.Controls.Add(positionLB);
            resources.ApplyResources(positionLBPanel, "positionLBPanel");
            positionLBPanel.Name = "positionLBPanel";

            // positionLB
            resources.ApplyResources(positionLB, "positionLB");
            positionLB.Name = "positionLB";

            // positionTBPanel
            positionTBPanel.Controls.Add(positionTB);
            resources.ApplyResources(positionTBPanel, "positionTBPanel");
            positionTBPanel.Name = "positionTBPanel";

            // positionTB
            resources.ApplyResources(positionTB, "positionTB");
            positionTB.Name = "positionTB";
            positionTB.ReadOnly = true;

            // categoryLBPanel
            categoryLBPanel.Controls.Add(categoryLB);
            resources.ApplyResources(categoryLBPanel, "categoryLBPanel");
            categoryLBPanel.Name = "categoryLBPanel";

            // categoryLB
            resources.ApplyResources(categoryLB, "categoryLB");
            categoryLB.Name = "categoryLB";

            // categoryTBPanel
            categoryTBPanel.Controls.Add(categoryCBB);
            resources.ApplyResources(categoryTBPanel, "categoryTBPanel");
            categoryTBPanel.Name = "categoryTBPanel";

            // categoryCBB
            resources.ApplyResources(categoryCBB, "categoryCBB");
            categoryCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            categoryCBB.FormattingEnabled = true;
            categoryCBB.Name = "categoryCBB";
            categoryCBB.SelectedIndexChanged += new EventHandler(categoryCBB_SelectedIndexChanged);

            // statusLBPanel
            statusLBPanel.Controls.Add(statusLB);
            resources.ApplyResources(statusLBPanel, "statusLBPanel");
            statusLBPanel.Name = "statusLBPanel";

            // statusLB
            resources.ApplyResources(statusLB, "statusLB");
            statusLB.Name = "statusLB";

            // statusTBPanel
            statusTBPanel.Controls.Add(statusTB);
            resources.ApplyResources(statusTBPanel, "statusTBPanel");
            statusTBPanel.Name = "statusTBPanel";

            // statusTB
            resources.ApplyResources(statusTB, "statusTB");
            statusTB.Name = "statusTB";
            statusTB.ReadOnly = true;

            // dataGridView
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ChannelNameColumn, ChannelTypeColumn, ChannelDescriptionColumn });
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.Name = "dataGridView";
            dataGridView.RowTemplate.Height = 23;
            dataGridView.CellValueChanged += new DataGridViewCellEventHandler(dataGridView_CellValueChanged);
            // Under Mono a type list opens at its first item, which a click elsewhere commits: it opens at the cell's.
            dataGridView.EditingControlShowing += DataGridViewComboBoxCellValue.OpenAtShownItem;

            // ChannelNameColumn
            resources.ApplyResources(ChannelNameColumn, "ChannelNameColumn");
            ChannelNameColumn.Name = "ChannelNameColumn";
            ChannelNameColumn.ReadOnly = true;

            // ChannelTypeColumn
            resources.ApplyResources(ChannelTypeColumn, "ChannelTypeColumn");
            ChannelTypeColumn.Name = "ChannelTypeColumn";
            ChannelTypeColumn.Resizable = DataGridViewTriState.True;
            ChannelTypeColumn.SortMode = DataGridViewColumnSortMode.Automatic;

            // ChannelDescriptionColumn
            ChannelDescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(ChannelDescriptionColumn, "ChannelDescriptionColumn");
            ChannelDescriptionColumn.Name = "ChannelDescriptionColumn";
            ChannelDescriptionColumn.ReadOnly = true;

            // ChannelGroupAPageControl
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(centerTLP);
            Name = "ChannelGroupAPageControl";
            centerTLP.ResumeLayout(false);
            topTLP.ResumeLayout(false);
            positionLBPanel.ResumeLayout(false);
            positionLBPanel.PerformLayout();
            positionTBPanel.ResumeLayout(false);
            positionTBPanel.PerformLayout();
            categoryLBPanel.ResumeLayout(false);
            categoryLBPanel.PerformLayout();
            categoryTBPanel.ResumeLayout(false);
            statusLBPanel.ResumeLayout(false);
            statusLBPanel.PerformLayout();
            statusTBPanel.ResumeLayout(false);
            statusTBPanel.PerformLayout();
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}

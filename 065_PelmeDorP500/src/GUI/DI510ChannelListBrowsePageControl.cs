/*
 * Read-only grid listing the channels of the module held as a JToken in Tag. RenderUI clears the
 * grid and asks the event server for the module's channel list. For each channel it makes a second
 * request for the channel type, to show a readable type name and description. OPC flags are shown
 * as translated yes or no text. Row headers are painted with 1-based row numbers. A double click
 * on cell content opens the modal edit form for the same module and reloads the grid when it
 * closes.
 */
using Mimevan.Tools.App.Local;
using NLog;
using System.Data;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Drawing;
using TorvoLin;

namespace PelmeDor.P500.GUI {
    [AppUI(Name = "DI510ChannelListBrowsePageControl", Type = typeof(DI510ChannelListBrowsePageControl))]
    public partial class DI510ChannelListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {
        /// <summary>
        /// Raised while the edit dialog opened by a cell double click is showing, so further double
        /// clicks in that time are ignored rather than opening a second dialog.
        /// </summary>
        private bool ShieldEvent;

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        #pragma warning disable 649  // 禁止报warning: never assigned LanguageHelper  
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        #pragma warning restore 649
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        public void RenderUI()
        {
            // The grid is cleared first, so a Tag that is not a JToken, a failed request or an
            // empty list each leave an empty grid.
            this.dataGridView.Rows.Clear();
            string yesText = LanguageHelper.Translate("${P500.Channel.GUI.Yes}");
            string noText = LanguageHelper.Translate("${P500.Channel.GUI.No}");

            if (Tag is JToken moduleJToken)
            {
                string moduleId = moduleJToken.Value<string>("Id");
                string moduleType = moduleJToken.Value<string>("ModuleType");

                log.Debug("调用数据库模块获取通道列表");
                JArray channelJArray = null;
                // channelJArray is read right after Request() returns, so this code depends on the
                // callbacks having run by then. A failure is only logged, and a result that is not
                // a JArray becomes null through the as cast.
                ServerClient.CreateRequest("/Channel/GetChannelList", moduleId)
                            .Success(channelListObject => {
                                log.Debug("数据库模块成功获取通道列表");
                                channelJArray = channelListObject as JArray;
                            })
                            .Error(ex => {
                                log.Error(ex, "数据库模块未能成功获取通道列表");
                            })
                            .Request();
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    foreach (JToken channelJToken in channelJArray)
                    {
                        // 通道数据
                        string Name = channelJToken.Value<string>("Name");
                        string DataType = channelJToken.Value<string>("DataType");
                        string IOType = channelJToken.Value<string>("IOType");
                        bool OPC = channelJToken.Value<bool>("OPC");
                        string ChannelType = channelJToken.Value<string>("ChannelType");

                        // 设置OPC
                        string OPCString = noText;
                        // Only a true OPC flag shows the translated yes text. Every other channel
                        // shows no.
                        if (OPC) { OPCString = yesText; }

                        // 获取通道类型对应的文字
                        string ChannelTypeString = ChannelType;
                        // The raw ChannelType code is the fallback label and the description
                        // starts as null. If the type lookup fails, the row still appears, with
                        // the code in the type column and an empty description.
                        string ChannelTypeDescription = null;
                        log.Debug("调用配置模块获取通道类型");
                        JToken channelTypeJToken = null;
                        JToken channelTypeBody = new JObject();
                        channelTypeBody["ModuleType"] = moduleType;
                        channelTypeBody["IOType"] = IOType;
                        channelTypeBody["ChannelType"] = ChannelType;
                        // Each channel makes its own lookup keyed by module type, IO type and
                        // channel type. A list of 20 channels therefore costs 21 server requests,
                        // counting the list request.
                        ServerClient.CreateRequest("/Config/Channel/GetChannelType", channelTypeBody)
                                    .Success(channelTypeObject => {
                                        log.Debug("配置模块成功获取通道类型");
                                        channelTypeJToken = channelTypeObject as JToken;
                                    })
                                    .Error(ex => {
                                        log.Error(ex, "配置模块未能成功获取通道类型");
                                    })
                                    .Request();
                        if (channelTypeJToken != null)
                        {
                            ChannelTypeString = channelTypeJToken.Value<string>("Name");
                            ChannelTypeDescription = channelTypeJToken.Value<string>("Description");
                        }

                        // 添加数据显示
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        // Cells are inserted at indexes 0 to 4 to match the designer's column
                        // order: name, data type, OPC, channel type, description.
                        DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                        NameCell.Value = Name;
                        dataGridViewRow.Cells.Insert(0, NameCell);
                        DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                        DataTypeCell.Value = DataType;
                        dataGridViewRow.Cells.Insert(1, DataTypeCell);
                        DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
                        OPCCell.Value = OPCString;
                        dataGridViewRow.Cells.Insert(2, OPCCell);
                        DataGridViewTextBoxCell ChannelTypeCell = new DataGridViewTextBoxCell();
                        ChannelTypeCell.Value = ChannelTypeString;
                        dataGridViewRow.Cells.Insert(3, ChannelTypeCell);
                        DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                        DescriptionCell.Value = ChannelTypeDescription;
                        dataGridViewRow.Cells.Insert(4, DescriptionCell);
                        this.dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
        }

        public void CloseUI()
        {
            // Only the injected references are dropped; the grid keeps its rows.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        public DI510ChannelListBrowsePageControl()
        {
            InitializeComponent();
        }

        private void ChannelListBrowsePageControl_Load(object sender, System.EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 该方法是为了数据表显示行号
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The number is centred in a rectangle as wide as the row header, at the row's top and
            // height. RowIndex 0 is drawn as "1".
            var dataGridView = sender as DataGridView;
            var lineNum = (e.RowIndex + 1).ToString();
            StringFormat format = new StringFormat();
            //格式化文本到矩形框
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            //左边两个参数，代表输侧坐标，右边两个参数，代表矩形框的宽和高
            var rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            //将行号绘制到行头
            e.Graphics.DrawString(lineNum, this.Font, SystemBrushes.ControlText, rect, format);
        }

        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                // The flag is raised before the modal ShowDialog and lowered after it, so the
                // handler cannot act again while the dialog runs. RenderUI then reloads from the
                // server, so the grid shows the edited channels.
                ShieldEvent = true;
                if (Tag is JToken moduleJToken)
                {
                    UpdateDI510ChannelListPageForm channelConfigForm = AppSession.GetAppBean("UpdateDI510ChannelListPageForm").GetValue<UpdateDI510ChannelListPageForm>();
                    channelConfigForm.Tag = moduleJToken;
                    channelConfigForm.ShowDialog(GUIStack.Peek());
                    RenderUI();
                }
                ShieldEvent = false;
            }
        }
    }
}

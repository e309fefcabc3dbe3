/*
 * Shows the channels of the module held as a JToken in the control's Tag in a read-only grid that
 * adds an I/O direction column to name, data type, channel type, OPC flag and description.
 * RenderUI clears the grid, requests the module's channel list, then requests each channel's type
 * to fill its name and description. Initialization loads the translated labels the cells use, so
 * it must run first. Double-clicking cell content opens an update dialog for the module and
 * rebuilds the grid when it closes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "DXChannelList2BrowsePageControl", Type = typeof(DXChannelList2BrowsePageControl))]
    public partial class DXChannelList2BrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        /// <summary>
        /// Set through AppResource; Initialization, RenderUI and the double-click handler
        /// dereference these, so each must be present before those run.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True during a grid rebuild and while the double-click handler runs; the handler returns
        /// at once when it is already set.
        /// </summary>
        private bool ShieldEvent = false;

        private string ReadOnlyText;
        private string WriteOnlyText;
        private string YesText;
        private string NoText;

        public DXChannelList2BrowsePageControl()
        {
            InitializeComponent();
        }

        public void Initialization()
        {
            ReadOnlyText = LanguageHelper.Translate("${P600.Channel.GUI.ReadOnly}");
            WriteOnlyText = LanguageHelper.Translate("${P600.Channel.GUI.WriteOnly}");
            YesText = LanguageHelper.Translate("${P600.Channel.GUI.Yes}");
            NoText = LanguageHelper.Translate("${P600.Channel.GUI.No}");
        }

        public void RenderUI()
        {
            // Suspends layout for the rebuild; each early return goes through LAST_STEP so
            // ResumeLayout and the flag reset run for a missing Tag, a failed request or an empty
            // list.
            ShieldEvent = true;
            dataGridView.SuspendLayout();

            dataGridView.Rows.Clear();

            JToken moduleToken = this.Tag as JToken;
            if (moduleToken == null) goto LAST_STEP;

            string ModuleId = moduleToken.Value<string>("Id");
            string ModuleType = moduleToken.Value<string>("ModuleType");

            log.Debug("调用数据库模块获取通道列表");
            JArray channelJArray = null;
            // channelJArray is read right after Request(), so this depends on the Success callback
            // having run by then; it stays null on error or a non-array reply.
            ServerClient.CreateRequest("/Channel/GetChannelList", ModuleId)
                .Success(channelListObject =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();

            if (channelJArray == null) goto LAST_STEP;

            int itemCount = channelJArray.Count;
            if (itemCount < 1) goto LAST_STEP;

            // Six cells go in at indexes 0 to 5, matching the designer's columns: Name, DataType,
            // IOType, ChannelType, OPC, Description; the row Tag keeps the channel token.
            foreach (JToken channelToken in channelJArray)
            {
                string IOType = channelToken.Value<string>("IOType");
                string ChannelType = channelToken.Value<string>("ChannelType");

                DataGridViewRow dataGridViewRow = new DataGridViewRow();
                dataGridViewRow.Tag = channelToken;

                string nameValue = channelToken.Value<string>("Name");
                var nameTextBoxCell = new DataGridViewTextBoxCell();
                nameTextBoxCell.Value = nameValue;
                dataGridViewRow.Cells.Insert(0, nameTextBoxCell);

                string dataTypeValue = channelToken.Value<string>("DataType");
                var dataTypeTextBoxCell = new DataGridViewTextBoxCell();
                dataTypeTextBoxCell.Value = dataTypeValue;
                dataGridViewRow.Cells.Insert(1, dataTypeTextBoxCell);

                string IOTypeNameValue = IOType;
                // Only a value equal to ChannelIOTypeEnum.InputTypeStr shows ReadOnlyText; every
                // other value, including a missing IOType (null), shows WriteOnlyText, so the raw
                // code never reaches the cell.
                if (IOType == ChannelIOTypeEnum.InputTypeStr)
                {
                    IOTypeNameValue = ReadOnlyText;
                }
                else
                {
                    IOTypeNameValue = WriteOnlyText;
                }
                var IOTypeTextBoxCell = new DataGridViewTextBoxCell();
                IOTypeTextBoxCell.Value = IOTypeNameValue;
                dataGridViewRow.Cells.Insert(2, IOTypeTextBoxCell);

                string channelTypeNameValue = ChannelType;
                string description = null;

                log.Debug("调用配置模块获取通道类型");
                JToken channelTypeJToken = null;
                // The channel-type request still sends the raw IOType code, not the translated
                // label, together with the module type and ChannelType.
                JToken sendJToken = new JObject();
                sendJToken["ModuleType"] = ModuleType;
                sendJToken["IOType"] = IOType;
                sendJToken["ChannelType"] = ChannelType;
                ServerClient.CreateRequest("/Config/Channel/GetChannelType", sendJToken)
                    .Success(channelTypeObject =>
                    {
                        log.Debug("配置模块成功获取通道类型");
                        channelTypeJToken = channelTypeObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取通道类型");
                    })
                    .Request();

                // With no reply the type cell falls back to the raw ChannelType, e.g. "T1", and
                // the description cell is left null.
                if (channelTypeJToken != null)
                {
                    channelTypeNameValue = channelTypeJToken.Value<string>("Name");
                    description = channelTypeJToken.Value<string>("Description");
                }

                var channelTypeTextBoxCell = new DataGridViewTextBoxCell();
                channelTypeTextBoxCell.Value = channelTypeNameValue;
                dataGridViewRow.Cells.Insert(3, channelTypeTextBoxCell);

                bool OPCValue = channelToken.Value<bool>("OPC");
                string OPCString = null;
                if (OPCValue)
                {
                    OPCString = YesText;
                }
                else
                {
                    OPCString = NoText;
                }
                var OPCTextBoxCell = new DataGridViewTextBoxCell();
                OPCTextBoxCell.Value = OPCString;
                dataGridViewRow.Cells.Insert(4, OPCTextBoxCell);

                var descriptionTextBoxCell = new DataGridViewTextBoxCell();
                descriptionTextBoxCell.Value = description;
                dataGridViewRow.Cells.Insert(5, descriptionTextBoxCell);

                dataGridView.Rows.Add(dataGridViewRow);
            }

        LAST_STEP:
            dataGridView.ResumeLayout(true);
            ShieldEvent = false;
        }

        /// <summary>
        /// Nulls the injected resources; Initialization, or RenderUI and a double-click with a
        /// module in Tag, would then dereference null.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
            AppSession = null;
        }

        #region 事件处理
        /// <summary>
        /// Numbers rows from 1 in the row header: RowIndex 4 draws "5" centered in a
        /// RowHeadersWidth-wide box spanning the row's height.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var dgv = sender as DataGridView;
            string rowIdx = (e.RowIndex + 1).ToString();
            var centerFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };
            var headerBounds = new System.Drawing.Rectangle(
                e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIdx, this.Font,
                System.Drawing.SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Passes this control's module token, not the clicked row's channel token, to the
                // dialog; with no module token nothing opens.
                JToken jToken = this.Tag as JToken;
                if (jToken == null) goto LAST_STEP;

                // Obtains the ChannelList2UpdatePageForm bean and shows it modally, owned by
                // whatever GUIStack.Peek() returns.
                ChannelList2UpdatePageForm _updatePageForm = AppSession.GetAppBean("ChannelList2UpdatePageForm").GetValue<ChannelList2UpdatePageForm>();
                _updatePageForm.Tag = jToken;
                _updatePageForm.ShowDialog(GUIStack.Peek());

                RenderUI();

            LAST_STEP:
                ShieldEvent = false;
            }
        }
        #endregion
    }
}

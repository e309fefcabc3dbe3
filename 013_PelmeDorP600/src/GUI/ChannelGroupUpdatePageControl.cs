/*
 * Shows one channel group's name, channel count and position choices, and turns the chosen
 * position into an update object. RenderUI reads the group JSON from Tag, fills the read-only
 * boxes, and loads the configuration service's position list into positionCBB with the current
 * position first. The public Check returns a GroupId, PositionId and PositionName object for the
 * selection, or null; ChannelGroupUpdatePageForm calls it. Picking another position only rebuilds
 * the shown name, and ShieldEvent keeps that handler quiet while RenderUI changes the selection.
 */
namespace PelmeDor.P600.GUI
{
    using Mimevan.Tools;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    [Obsolete]
    /**
     * @description 编辑通道分组—分页控件
     * @interface IAppUI、IAppUIRender
     * @date        2022-11-4
     */
    [AppUI(Name = "ChannelGroupUpdatePageControl", Type = typeof(ChannelGroupUpdatePageControl))]
    [ToolboxItem(false)]
    public partial class ChannelGroupUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// RenderUI calls this without a null check, so it must be set first.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// Raised during construction, rendering and the handler's own run, and lowered on every
        /// way out of them.
        /// </summary>
        private bool ShieldEvent = false;

        public ChannelGroupUpdatePageControl()
        {
            //【屏蔽事件】
            ShieldEvent = true;

            InitializeComponent();

            //【不屏蔽事件】
            ShieldEvent = false;
        }

        /** 
         * @interface   IAppUIRender
         * @description 渲染界面
         * @date        2022-11-7
         */
        public void RenderUI()
        {
            //屏蔽交互事件
            ShieldEvent = true;

            JToken groupJToken = this.Tag as JToken;
            // With no JToken in Tag the boxes stay empty and the shield is lowered so the handler
            // still works later.
            if (groupJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            string groupId = groupJToken.Value<string>("Id");
            string moduleId = groupJToken.Value<string>("ParentId");
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            string positionId = groupJToken.Value<string>("PositionId");
            string positionName = groupJToken.Value<string>("PositionName");
            // The position is zero-padded to at least two characters, e.g. "Mod" with "5" gives
            // "Mod_05"; PositionName must be present for PadLeft.
            string groupName = $"{moduleTypeName}_{positionName.PadLeft(2, '0')}";
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            // For example, AO 2, AI 2, DO 4 and DI 4 show as 12.
            int channelTotalCount = aoCount + aiCount + doCount + diCount;

            moduleNameTB.Text = groupName;
            channelCountTB.Text = channelTotalCount.ToString();

            // Row 0 holds the current position, so selecting index 0 below restores it; service
            // rows follow in the order returned.
            DataTable positionDataTable = new DataTable();
            positionDataTable.Columns.Add("Id");
            positionDataTable.Columns.Add("Name");
            DataRow positionDataRow1 = positionDataTable.NewRow();
            positionDataRow1["Id"] = positionId;
            positionDataRow1["Name"] = positionName;
            positionDataTable.Rows.Add(positionDataRow1);
            //使用配置模块的GetPositionList接口获取模块位置列表
            {
                log.Debug("调用配置模块获取位置列表");
                JArray positionJArray = null;
                // positionJArray is checked right after Request() returns and is only filled if
                // Success has run with a JArray; on error or another result type, only the current
                // position is offered.
                ServerClient.CreateRequest("/Config/Channel/Group/GetPositionList", moduleId)
                            .Success(positionListObject =>
                            {
                                log.Debug("配置模块成功获取位置列表");
                                positionJArray = positionListObject as JArray;
                            })
                            .Error(ex =>
                            {
                                log.Warn(ex, "配置模块未能成功获取位置列表");
                            })
                            .Request();
                if (positionJArray == null)
                {
                    //doNothing
                }
                else if (positionJArray.Count >= 1)
                {
                    foreach (JToken positionJToken in positionJArray)
                    {
                        string pId = positionJToken.Value<string>("Id");
                        string pName = positionJToken.Value<string>("Name");

                        DataRow positionDataRow = positionDataTable.NewRow();
                        positionDataRow["Id"] = pId;
                        positionDataRow["Name"] = pName;
                        positionDataTable.Rows.Add(positionDataRow);
                    }
                }
            }
            //更新位置下拉框
            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            // This selection raises SelectedIndexChanged, which the raised shield turns into a
            // no-op.
            positionCBB.DataSource = positionDataTable;
            positionCBB.SelectedIndex = 0;

            // 启用事件
            ShieldEvent = false;
        }

        /** 
         * @interface IAppUICloser
         * @description 关闭分页界面
         * @date 2022-11-7
         */
        public void CloseUI()
        {
            // Only the service reference is cleared; the bound table and controls stay as they
            // are.
            ServerClient = null;
        }

        /// <summary>
        /// Returns null if Tag holds no JToken or nothing is selected; otherwise it returns a new
        /// object with the group's unchanged Id as GroupId plus the chosen row's Id and Name, read
        /// through the bound table's columns.
        /// </summary>
        public JToken Check()
        {
            JToken channelJToken = null;

            JToken oldJToken = this.Tag as JToken;
            if (oldJToken == null)
            {
                return channelJToken;
            }

            string oldGroupId = oldJToken.Value<string>("Id");
            DataRowView selectedPosition = positionCBB.SelectedItem as DataRowView;
            if (selectedPosition == null)
            {
                return channelJToken;
            }
            string newPositionId = selectedPosition["Id"].ToString();
            string newPositionName = selectedPosition["Name"].ToString();

            channelJToken = new JObject();
            channelJToken["GroupId"] = oldGroupId;
            channelJToken["PositionId"] = newPositionId;
            channelJToken["PositionName"] = newPositionName;

            return channelJToken;
        }

        /**
        * @description 分组名称改变
        * @date        2022-11-4
        */
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            //屏蔽交互事件
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken groupJToken = this.Tag as JToken;
                if (groupJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
                DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;
                if (positionDataRowView == null)
                {
                    ShieldEvent = false;
                    return;
                }
                string positionName = positionDataRowView["Name"].ToString();
                // Only moduleNameTB changes here; nothing else is told of the new name.
                string groupName = $"{moduleTypeName}_{positionName.PadLeft(2, '0')}";

                moduleNameTB.Text = groupName;

                // 启用事件
                ShieldEvent = false;
            }
        }
    }
}

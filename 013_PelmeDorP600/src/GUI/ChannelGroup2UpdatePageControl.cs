/*
 * Shows one channel group for editing its position and hosts a channel-list page below it.
 * RenderUI reads the group JSON from Tag, fills the read-only name and channel-count boxes, and
 * loads position choices from the configuration service into positionCBB. It then passes the same
 * Tag to PageControl and docks that page into contentPanel. Picking another position rebuilds the
 * group name and pushes it to PageControl, while UpdateGroup sends the chosen position and asks
 * PageControl to refresh. ShieldEvent is shared by all of these so that selection changes made by
 * code skip the handler.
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
    using TorvoLin;

    /**
     * @description 编辑通道分组—分页控件
     * @interface IAppUI、IAppUIRender
     * @date        2022-11-15
     */
    [AppUI(Name = "ChannelGroup2UpdatePageControl", Type = typeof(ChannelGroup2UpdatePageControl))]
    [ToolboxItem(false)]
    public partial class ChannelGroup2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// RenderUI and UpdateGroup use this without a null check, so it must be set before either
        /// runs; CloseUI clears it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// CloseUI closes this page and sets the field to null, so RenderUI, UpdateGroup and the
        /// position handler must not run after CloseUI.
        /// </summary>
        [AppResource("ChannelList2UpdatePageControl")]
        public ChannelList2UpdatePageControl PageControl = null;

        /// <summary>
        /// While true, positionCBB_SelectedIndexChanged does nothing; each path that raises it
        /// lowers it again before returning.
        /// </summary>
        private bool ShieldEvent = false;

        /**
         * 构造函数
         */
        public ChannelGroup2UpdatePageControl()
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
            // 屏蔽事件
            ShieldEvent = true;

            JToken groupJToken = this.Tag as JToken;
            // Without a JToken in Tag there is nothing to show; the shield is lowered before
            // leaving so later user picks still reach the handler.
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
            // PositionName is left-padded with zeros to two characters, e.g. "Mod" with "3" gives
            // "Mod_03", while "12" stays "Mod_12"; PositionName must be present, because PadLeft
            // is called on it.
            string groupName = $"{moduleTypeName}_{positionName.PadLeft(2, '0')}";
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            // The shown count is the sum of the four per-kind counts, e.g. 4 + 4 + 8 + 8 = 24.
            int channelTotalCount = aoCount + aiCount + doCount + diCount;

            moduleNameTB.Text = groupName;
            channelCountTB.Text = channelTotalCount.ToString();

            // The first row is the group's current position, so index 0 means the present choice;
            // service positions are appended after it in the order returned.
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
                // The list is read after Request() returns: positionJArray stays null unless
                // Success has run by then with a JArray, and in that case the box offers only the
                // current position.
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
            // Setting DataSource and SelectedIndex raises SelectedIndexChanged; ShieldEvent is
            // still true here, so PageControl is not told of a name change while rendering.
            positionCBB.DataSource = positionDataTable;
            positionCBB.SelectedIndex = 0;

            PageControl.Tag = groupJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);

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
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            ServerClient = null;
            GUIStack = null;
        }

        /**
         * @description 修改分组
         * @date        2022-11-09
         */
        public void UpdateGroup()
        {
            // Tag检查
            JToken groupJToken = this.Tag as JToken;
            if (groupJToken == null)
            {
                return;
            }

            // 校验数据
            JToken JToken = null;
            // Check reads positionCBB, so it runs through Invoke on GUIStack.RootGUI, and its
            // result is read once Invoke returns.
            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                JToken = Check();
            }));

            // Null means there is no Tag or no selected position, so nothing is sent.
            if (JToken == null)
            {
                return;
            }

            // 调用业务模块的修改通道分组接口，修改分组
            log.Debug("调用业务模块修改通道分组");
            // The request body comes from Check, and a failure is only logged; the channel-list
            // refresh that follows runs either way.
            ServerClient.CreateRequest("/Business/Channel/UpdateGroup", JToken)
                        .Success(_ =>
                        {
                            log.Debug("业务模块成功修改通道分组");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功修改通道分组");
                        })
                        .Request();

            // 更新通道列表
            PageControl.UpdateChannelList();
        }

        /** 
         * @description 检查编辑数据
         * @date        2022-11-10
         */
        private JToken Check()
        {
            // Returns null when Tag holds no JToken or nothing is selected; otherwise it returns a
            // new object holding the group's existing Id as GroupId and the selected row's Id and
            // Name.
            JToken newGroupJToken = null;
            JToken oldGroupTToken = this.Tag as JToken;
            if (oldGroupTToken == null)
            {
                return newGroupJToken;
            }

            string oldGroupId = oldGroupTToken.Value<string>("Id");
            DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;
            if (positionDataRowView == null)
            {
                return newGroupJToken;
            }
            string newPositionId = positionDataRowView["Id"].ToString();
            string newPositionName = positionDataRowView["Name"].ToString();

            newGroupJToken = new JObject();
            newGroupJToken["GroupId"] = oldGroupId;
            newGroupJToken["PositionId"] = newPositionId;
            newGroupJToken["PositionName"] = newPositionName;

            return newGroupJToken;
        }

        /**
         * @description 分组名称改变
         * @date        2022-11-10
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
                // Uses the same name rule as RenderUI, but with the newly picked position, e.g.
                // "Mod" and "7" give "Mod_07".
                string groupName = $"{moduleTypeName}_{positionName.PadLeft(2, '0')}";

                moduleNameTB.Text = groupName;

                // The child page hears of name changes only from user picks, because picks made
                // during rendering are shielded.
                PageControl.OnGroupNameChanged(groupName);

                // 启用事件
                ShieldEvent = false;
            }
        }
    }
}

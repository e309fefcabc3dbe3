      /*
       * Fills a read-only grid with the channel groups for the id held in Tag, one row per group.
       * RenderUI clears the grid, requests the group list, and writes each entry's composite name,
       * module type, position, total channel count and description into the five designer columns
       * in order. CloseUI only drops the server client, so RenderUI must not be called after it.
       */
      using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = nameof(ChannelGroupHubBrowsePageControl), Type = typeof(ChannelGroupHubBrowsePageControl))]
    public partial class ChannelGroupHubBrowsePageControl : UserControl,
        IAppUI
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public ChannelGroupHubBrowsePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Rows are cleared before the Tag check, so a missing Tag or failed request leaves an
            // empty grid rather than stale rows.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            try
            {
                if (!(Tag is JToken Param)) { return; }

                var Id = Param.Value<string>("Id");

                /* 调用数据库模块查询所有通道分组 */
                log.Debug("调用数据库模块获取通道分组列表");
                JArray GroupJArray = null;
                // The array is read right after Request() returns. An error or a non-array reply
                // leaves it null, and the grid stays empty.
                var ChannelListRequest = ServerClient.CreateRequest("/View/Channel/GetGroupList", Id);
                ChannelListRequest.Success((Object groupListObject) =>
                {
                    log.Debug("数据库模块成功获取通道分组列表");
                    GroupJArray = groupListObject as JArray;
                }).Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道分组列表");
                }).Request();
                if (GroupJArray == null) { return; }
                if (GroupJArray.Count < 1) { return; }

                foreach (var GroupJToken in GroupJArray)
                {
                    var Row = new DataGridViewRow();

                    var ModuleName = GroupJToken.Value<string>("ModuleTypeName");
                    var Position = GroupJToken.Value<string>("PositionName");
                    var DOCount = GroupJToken.Value<int>("DOCount");
                    var DICount = GroupJToken.Value<int>("DICount");
                    var AOCount = GroupJToken.Value<int>("AOCount");
                    var AICount = GroupJToken.Value<int>("AICount");
                    // The channel count column shows the sum of the four per-kind counts. For
                    // example, 8 DO, 8 DI, 4 AO and 4 AI give 24.
                    var TotalCount = DOCount + DICount + AOCount + AICount;
                    var Description = GroupJToken.Value<string>("Description");

                    // Built the same way as the add page's module name: type M with position 5
                    // gives M_05, while position 12 stays M_12.
                    var Name = ModuleName + "_" + Position.PadLeft(2, '0');

                    // Cells go in at indexes 0 to 4 to match the designer's column order: name,
                    // module type, position, channel count, description.
                    DataGridViewTextBoxCell NameDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                    NameDataGridViewTextBoxCell.Value = Name;
                    Row.Cells.Insert(0, NameDataGridViewTextBoxCell);

                    DataGridViewTextBoxCell ModuleNameDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                    ModuleNameDataGridViewTextBoxCell.Value = ModuleName;
                    Row.Cells.Insert(1, ModuleNameDataGridViewTextBoxCell);

                    DataGridViewTextBoxCell PositionDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                    PositionDataGridViewTextBoxCell.Value = Position;
                    Row.Cells.Insert(2, PositionDataGridViewTextBoxCell);

                    DataGridViewTextBoxCell ChannelCountDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                    ChannelCountDataGridViewTextBoxCell.Value = TotalCount.ToString();
                    Row.Cells.Insert(3, ChannelCountDataGridViewTextBoxCell);

                    DataGridViewTextBoxCell DescriptionDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                    DescriptionDataGridViewTextBoxCell.Value = Description;
                    Row.Cells.Insert(4, DescriptionDataGridViewTextBoxCell);

                    dataGridView.Rows.Add(Row);
                }
            }
            finally
            {
                // Pairs with the SuspendLayout above on every path, including early returns, and
                // lays out the grid once after all rows are in.
                dataGridView.ResumeLayout(true);
            }
        }

        public void CloseUI()
        {
            ServerClient = null;
        }
    }
}

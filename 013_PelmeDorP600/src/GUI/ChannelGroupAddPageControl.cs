      /*
       * Shows the page for adding one channel group. RenderUI reads a parent id, group name and
       * channel count from Tag, fetches the position list for that parent, binds it to the
       * position drop-down and builds a module name from the group name and the chosen position.
       * The selection handler rebuilds the name when the user picks another position. Check reads
       * the same Tag and the same selection back into the request object the hosting form sends.
       * RenderUI and the handler share ShieldEvent, so selection changes made while binding do not
       * run the handler.
       */
      using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = nameof(ChannelGroupAddPageControl), Type = typeof(ChannelGroupAddPageControl))]
    public partial class ChannelGroupAddPageControl : UserControl,
        IAppUI
    {
        /// <summary>
        /// Used only by RenderUI for the position request, and set to null by CloseUI, so RenderUI
        /// must not run after CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// True while RenderUI or the selection handler runs. Binding the list raises
        /// SelectedIndexChanged, and this flag makes the handler return at once.
        /// </summary>
        private bool ShieldEvent;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public ChannelGroupAddPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            ShieldEvent = true;
            try
            {
                // Without a JToken in Tag the page keeps whatever it showed before.
                if (!(Tag is JToken Param)) { return; }

                var ParentId = Param.Value<string>("ParentId");
                var Name = Param.Value<string>("Name");
                var Count = Param.Value<int>("Count");

                // The count comes straight from Tag, so it is shown even when the position request
                // below fails.
                channelCountTB.Text = Count.ToString();

                /* 调用配置模块获取位置列表 */
                log.Debug("调用配置模块获取位置列表");
                JArray PositionJArray = null;
                // The parent id is the request argument. The array is read right after Request()
                // returns, so it is seen only if Success ran by then. An error or a non-array
                // reply leaves it null.
                var PositionListRequest = ServerClient.CreateRequest("/Config/Channel/Group/GetPositionList", ParentId);
                PositionListRequest.Success((Object positionListObject) =>
                {
                    log.Debug("配置模块成功获取位置列表");
                    PositionJArray = positionListObject as JArray;
                }).Error((Exception ex) =>
                {
                    log.Warn(ex, "配置模块未能成功获取位置列表");
                }).Request();
                // A null or empty list returns here, leaving the drop-down and module name as they
                // were.
                if (PositionJArray == null) { return; }
                if (PositionJArray.Count < 1) { return; }

                // Id and Name columns let the combo box show Name while this method, the handler
                // and Check read both fields from the selected DataRowView.
                var PositionListDataTable = new DataTable();
                PositionListDataTable.Columns.Add("Id");
                PositionListDataTable.Columns.Add("Name");
                foreach (var PositionJToken in PositionJArray)
                {
                    var RowPositionId = PositionJToken.Value<string>("Id");
                    var RowPositionName = PositionJToken.Value<string>("Name");
                    var PositionListDataRow = PositionListDataTable.NewRow();
                    PositionListDataRow["Id"] = RowPositionId;
                    PositionListDataRow["Name"] = RowPositionName;
                    PositionListDataTable.Rows.Add(PositionListDataRow);
                }

                positionCBB.DisplayMember = "Name";
                positionCBB.ValueMember = "Id";
                positionCBB.DataSource = PositionListDataTable;
                // The SelectedIndexChanged this raises is muted by ShieldEvent, so the name is
                // built just below instead.
                positionCBB.SelectedIndex = 0;

                var Item = positionCBB.SelectedItem as DataRowView;
                if (Item == null) { return; }

                var PositionId = Item["Id"].ToString();
                var PositionName = Item["Name"].ToString();
                // The position is left-padded with zeros to two characters: group G with position
                // 3 gives G_03, position 12 gives G_12, and a longer value is not cut.
                var Name2 = Name + "_" + PositionName.PadLeft(2, '0');
                moduleNameTB.Text = Name2;
            }
            finally
            {
                // Cleared in finally so that every early return above still leaves the selection
                // handler working.
                ShieldEvent = false;
            }
        }

        public void CloseUI()
        {
            ServerClient = null;
        }

        /// <summary>
        /// Returns null when Tag is not a JToken or no position is selected. The form treats null
        /// as nothing to add. Check does not use ServerClient, so it still works after CloseUI.
        /// </summary>
        public JToken Check()
        {
            JToken Param = null;

            if (!(Tag is JToken AddGroupTag)) { return Param; }

            var ParentId = AddGroupTag.Value<string>("ParentId");
            var Name = AddGroupTag.Value<string>("Name");

            var Item = positionCBB.SelectedItem as DataRowView;
            if (Item == null) { return Param; }

            var PositionId = Item["Id"].ToString();
            var PositionName = Item["Name"].ToString();

            Param = new JObject();
            Param["ParentId"] = ParentId;
            Param["Name"] = Name;
            Param["PositionId"] = PositionId;
            Param["PositionName"] = PositionName;

            return Param;
        }

        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while RenderUI binds the list, since RenderUI sets the name itself.
            if (ShieldEvent) { return; }
            ShieldEvent = true;
            try
            {
                if (!(Tag is JToken Param)) { return; }

                var Name = Param.Value<string>("Name");

                var Item = positionCBB.SelectedItem as DataRowView;
                if (Item == null) { return; }

                var PositionName = Item["Name"].ToString();
                // Same rule as RenderUI: group name, an underscore, then the position padded to
                // two characters.
                var Name2 = Name + "_" + PositionName.PadLeft(2, '0');
                moduleNameTB.Text = Name2;
            }
            finally
            {
                ShieldEvent = false;
            }
        }
    }
}

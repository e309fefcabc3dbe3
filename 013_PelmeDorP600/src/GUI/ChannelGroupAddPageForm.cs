      /*
       * Dialog for adding a channel group. It lists the groups reported by the hardware request
       * and hosts a ChannelGroupAddPageControl in its content panel. On OK it sends that page's
       * request on a worker thread and closes with Yes only if a group id comes back. Load runs
       * RenderUI to bind the list and dock the page. Shown, and later list selections, give the
       * page the selected group's name and count and re-render it. All handlers share ShieldEvent:
       * it mutes selection events while binding and stays set for the whole add request.
       */
      using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = nameof(ChannelGroupAddPageForm), Type = typeof(ChannelGroupAddPageForm))]
    public partial class ChannelGroupAddPageForm : Form,
        IAppUI
    {
        /// <summary>
        /// Used by RenderUI for the group list and by the OK worker thread for the add request, and
        /// cleared in CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The page shown in contentPanel. RenderUI docks and adds it, its Check builds the add
        /// request, and CloseUI closes and drops it.
        /// </summary>
        [AppResource(nameof(ChannelGroupAddPageControl))]
        public ChannelGroupAddPageControl PageControl;

        private bool ShieldEvent;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public ChannelGroupAddPageForm()
        {
            InitializeComponent();

            // Starting with No means any close other than a successful add reports No.
            DialogResult = DialogResult.No;
        }

        private void ChannelGroupAddPageForm_Load(object sender, EventArgs e)
        {
            // Load comes before Shown, so the list is bound and the page added before Shown gives
            // the page its first Tag.
            RenderUI();
        }

        public void RenderUI()
        {
            ShieldEvent = true;
            try
            {
                if (!(Tag is JToken Param)) { return; }

                var Id = Param.Value<string>("Id");

                /* 调用硬件模块获取通道分组列表 */
                log.Debug("调用硬件模块获取通道分组列表");
                JArray GroupJArray = null;
                // Sent with no argument. The array is read right after Request() returns, so a
                // failed or non-array reply leaves it null. The form then keeps the designer's
                // placeholder items, and the page is never added.
                var GroupListRequest = ServerClient.CreateRequest("/Hardware/Channel/GetGroupList", null);
                GroupListRequest.Success((Object moduleListObject) =>
                {
                    log.Debug("硬件模块成功获取通道分组列表");
                    GroupJArray = moduleListObject as JArray;
                }).Error((Exception ex) =>
                {
                    log.Error(ex, "硬件模块未能成功获取通道分组列表");

                }).Request();
                if (GroupJArray == null) { return; }
                if (GroupJArray.Count < 1) { return; }

                // Name is both display and value member. Count is kept in the row so the handlers
                // can read it back from the selected DataRowView.
                var GroupListDataTable = new DataTable();
                GroupListDataTable.Columns.Add("Name");
                GroupListDataTable.Columns.Add("Count");

                foreach (var GroupJToken in GroupJArray)
                {
                    var Name = GroupJToken.Value<string>("Name");
                    var Count = GroupJToken.Value<int>("Count");
                    var GroupListDataRow = GroupListDataTable.NewRow();
                    GroupListDataRow["Name"] = Name;
                    GroupListDataRow["Count"] = Count;
                    GroupListDataTable.Rows.Add(GroupListDataRow);
                }

                listBox.DisplayMember = "Name";
                listBox.ValueMember = "Name";
                listBox.DataSource = GroupListDataTable;
                // Raises SelectedIndexChanged, which ShieldEvent mutes, so the first page render
                // happens in Shown instead.
                listBox.SelectedIndex = 0;

                // The page is added only after a non-empty list is bound, so an early return
                // leaves contentPanel empty.
                PageControl.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(PageControl);
            }
            finally
            {
                ShieldEvent = false;
            }
        }

        public void CloseUI()
        {
            // Closes the page before dropping it, so the page's own server reference is cleared
            // too.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            ServerClient = null;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // A form shown again keeps the Yes of its last add: Cancel reports no group added.
            DialogResult = DialogResult.No;
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Still true while an earlier add is running, so repeated clicks do nothing.
            if (ShieldEvent) { return; }
            ShieldEvent = true;
            // Tells the finally block whether the worker thread now owns clearing ShieldEvent.
            var Started = false;
            try
            {
                if (!(Tag is JToken BrowseTag)) { return; }
                var ParentId = BrowseTag.Value<string>("ParentId");

                // Null when the page has no Tag or no selected position. The click then does
                // nothing, and finally releases ShieldEvent.
                var AddGroupParam = PageControl.Check();
                if (AddGroupParam == null) { return; }

                // The add request runs off the UI thread. AddGroupParam is captured as Check built
                // it on the UI thread.
                var Thread = new Thread(() =>
                {
                    /* 调用异步任务模块添加通道分组 */
                    log.Debug("调用异步任务模块添加通道分组");
                    var AddGroupRequest = ServerClient.CreateRequest("/Actuator/Channel/AddGroupByName", AddGroupParam);
                    var Added = false;
                    AddGroupRequest.Success((Object groupIdObject) =>
                    {
                        log.Debug("异步任务模块成功添加通道分组");
                        // A refused or failed add still succeeds here, with no group id.
                        Added = groupIdObject != null;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "异步任务模块未能成功添加通道分组");
                    }).Request();

                    // Closing must be marshalled back to the UI thread. Yes is set only when a
                    // group was added; otherwise the dialog stays open for another attempt.
                    try
                    {
                        // If the form is already closed or disposed, Invoke throws, the catch
                        // blocks drop the result, and ShieldEvent is left set.
                        Invoke(new MethodInvoker(() =>
                        {
                            // Released before the result check, so a failed add lets the user
                            // press OK again.
                            ShieldEvent = false;
                            if (!Added) { return; }
                            DialogResult = DialogResult.Yes;
                            Close();
                        }));
                    }
                    catch (ObjectDisposedException) { }
                    catch (InvalidOperationException) { }
                });
                Thread.Start();
                Started = true;
            }
            finally
            {
                // Kept set while the request runs, so another click cannot start a second
                // request.
                if (!Started) { ShieldEvent = false; }
            }
        }

        private void ChannelGroupAddPageForm_Shown(object sender, EventArgs e)
        {
            if (ShieldEvent) { return; }
            ShieldEvent = true;
            try
            {
                if (!(Tag is JToken BrowseTag)) { return; }

                var ParentId = BrowseTag.Value<string>("Id");

                // Before RenderUI binds the table the list holds the designer's string items, so
                // SelectedItem is not a DataRowView and nothing is rendered.
                var Item = listBox.SelectedItem as DataRowView;
                if (Item == null) { return; }
                var GroupName = Item["Name"] as String;
                var GroupCount = 0;
                // The Count column was added untyped, so RenderUI's int is stored as text. For
                // example, 16 comes back as "16" and Convert.ToInt32 turns it into 16. A null
                // value keeps 0.
                var GroupCountObject = Item["Count"];
                if (GroupCountObject != null)
                {
                    GroupCount = Convert.ToInt32(GroupCountObject);
                }

                var AddGroupTag = new JObject();
                AddGroupTag["ParentId"] = ParentId;
                AddGroupTag["Name"] = GroupName;
                AddGroupTag["Count"] = GroupCount;
                // A fresh JObject each time, so the page's RenderUI and Check both see the
                // currently selected group.
                PageControl.Tag = AddGroupTag;
                PageControl.RenderUI();
            }
            finally
            {
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Same steps as Shown, run when the user picks another group. It is muted while RenderUI
        /// binds and while an add request is running.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent) { return; }
            ShieldEvent = true;
            try
            {
                if (!(Tag is JToken BrowseTag)) { return; }

                var ParentId = BrowseTag.Value<string>("Id");

                var Item = listBox.SelectedItem as DataRowView;
                if (Item == null) { return; }
                var GroupName = Item["Name"] as String;
                int GroupCount = 0;
                var GroupCountObject = Item["Count"];
                if (GroupCountObject != null)
                {
                    GroupCount = Convert.ToInt32(GroupCountObject);
                }

                var AddGroupTag = new JObject();
                AddGroupTag["ParentId"] = ParentId;
                AddGroupTag["Name"] = GroupName;
                AddGroupTag["Count"] = GroupCount;
                PageControl.Tag = AddGroupTag;
                PageControl.RenderUI();
            }
            finally
            {
                ShieldEvent = false;
            }
        }
    }
}

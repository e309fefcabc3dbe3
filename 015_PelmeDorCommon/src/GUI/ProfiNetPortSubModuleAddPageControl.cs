/*
 * Builds the page where the user picks a free position for a PROFINET port submodule, and returns
 * that choice as JSON. RenderUI reads the port token from Tag and fills the read-only name and
 * info boxes from its PortSubModule entry. It then asks the server for free positions under the
 * port's ParentId and the submodule's GSDId and binds them to the drop-down. Check later reads the
 * selected row and builds the result object, or shows an error box when nothing is selected.
 * RenderUI must run after Tag is set, and Check needs the injected services still in place.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET端口子模块添加页面控件的GUI类
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetPortSubModuleAddPageControl", Type = typeof(ProfiNetPortSubModuleAddPageControl))]
    public partial class ProfiNetPortSubModuleAddPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务器通信客户端模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// Renders from the Tag token on each call. The three resets first clear what an earlier
        /// render left, so every early return leaves an empty name, empty info and an empty
        /// drop-down.
        /// </summary>
        public void RenderUI()
        {
            this.nameTB.Text = null;
            this.infoRTB.Text = null;
            this.positionCBB.DataSource = null;
            JToken portJToken = this.Tag as JToken;
            if (portJToken == null) return;
            JToken portSubModuleJToken = portJToken["PortSubModule"];
            if (portSubModuleJToken == null) return;
            string parentId = portJToken.Value<string>("ParentId");
            string gsdId = portSubModuleJToken.Value<string>("GSDId");
            string allowedInSubSlots = portSubModuleJToken.Value<string>("AllowedInSubSlots");
            // Without an AllowedInSubSlots value nothing is shown and no request is made, so even
            // the name box stays empty.
            if (string.IsNullOrEmpty(allowedInSubSlots)) return;
            string name = portSubModuleJToken.Value<string>("Name");
            string info = portSubModuleJToken.Value<string>("Info");
            this.nameTB.Text = name;
            this.infoRTB.Text = info;
            // The Id column becomes the drop-down's value and the Name column its visible text.
            DataTable positionDataTable = new DataTable();
            positionDataTable.Columns.Add("Id");
            positionDataTable.Columns.Add("Name");
            log.Debug("调用配置模块获取可用的PROFINET端口子模块位置列表");
            JArray positionJArray = null;
            JToken positionJToken = new JObject();
            positionJToken["ParentId"] = parentId;
            positionJToken["GSDId"] = gsdId;
            // The result is read right after Request() returns, so only a Success callback that
            // has already run by then fills positionJArray. An error or a non-array reply leaves
            // it null and the drop-down empty.
            this.ServerClient.CreateRequest("/Config/ProfiNet/Port/Sub/Module/GetFreePositionList", positionJToken).Success((object positionListObject) =>
            {
                log.Debug("配置模块成功获取可用的PROFINET端口子模块位置列表");
                positionJArray = positionListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "配置模块未能成功获取可用的PROFINET端口子模块位置列表");
            }).Request();
            // With no rows the drop-down stays unbound, so Check later finds no selected item and
            // reports the missing position.
            if (positionJArray == null) return;
            if (positionJArray.Count < 1) return;
            foreach (JToken positionNodeJToken in positionJArray)
            {
                string positionId = positionNodeJToken.Value<string>("Id");
                string positionName = positionNodeJToken.Value<string>("Name");
                DataRow newRow = positionDataTable.NewRow();
                newRow["Id"] = positionId;
                newRow["Name"] = positionName;
                positionDataTable.Rows.Add(newRow);
            }
            this.positionCBB.DisplayMember = "Name";
            this.positionCBB.ValueMember = "Id";
            this.positionCBB.DataSource = positionDataTable;
            // Index 0 is safe here because the empty case has already returned; with three free
            // positions, the first one is preselected.
            this.positionCBB.SelectedIndex = 0;
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Only the injected references are dropped. Check uses LanguageHelper and GUIStack, so
            // it must be called before this.
            this.LanguageHelper = null;
            this.GUIStack = null;
            this.ServerClient = null;
        }
        public ProfiNetPortSubModuleAddPageControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 检查合法性
        /// </summary>
        /// <returns>JSON格式的子模块添加页面数据</returns>
        public JToken Check()
        {
            // Null is the failure result: a missing Tag, a missing PortSubModule entry or no
            // selected position all return it.
            JToken jToken = null;
            JToken portJToken = this.Tag as JToken;
            if (portJToken == null) return jToken;
            JToken portSubModuleJToken = portJToken["PortSubModule"];
            if (portSubModuleJToken == null) return jToken;
            string parentId = portJToken.Value<string>("ParentId");
            // The submodule id is read from, and later written back under, the TGSDId key.
            string gsdId = portSubModuleJToken.Value<string>("TGSDId");
            DataRowView positionItem = this.positionCBB.SelectedItem as DataRowView;
            if(positionItem==null)
            {
                string messageTitle = this.LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string messageText = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.PositionNULL}");
                // The error box is owned by the form on top of the GUI stack, so it appears over
                // the window hosting this page.
                MessageBox.Show(this.GUIStack.Peek(), messageText, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            // The cells come from the server list bound in RenderUI. They are copied as strings
            // next to ParentId, so a selected row with Id 2 yields PositionId "2".
            string positionId = positionItem["Id"].ToString();
            string positionName = positionItem["Name"].ToString();
            jToken = new JObject();
            jToken["ParentId"] = parentId;
            jToken["TGSDId"] = gsdId;
            jToken["PositionId"] = positionId;
            jToken["PositionName"] = positionName;
            return jToken;
        }
    }
}

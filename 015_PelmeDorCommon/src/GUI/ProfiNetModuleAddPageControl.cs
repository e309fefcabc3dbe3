/*
 * Fills an add-module page from a JSON token held in Tag, and turns the user's position choice
 * into a request token. RenderUI reads the parent id and the Module object from Tag and shows the
 * module's name and info. It then asks the event server for the free positions that match the
 * parent and GSD id, and binds them to the position drop-down. Check later reads Tag again,
 * together with the selected drop-down row, and returns a new JObject with parent id, TGSDId and
 * the chosen position, or null when input is missing. RenderUI must run before Check, since only
 * RenderUI fills the drop-down.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET模块添加页面
    /// 
    /// CreateTime：2023/9/13 10:19:19
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModuleAddPageControl", Type = typeof(ProfiNetModuleAddPageControl))]
    public partial class ProfiNetModuleAddPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志类
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 语言服务帮助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 图形界面栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 图形界面渲染
        /// </summary>
        public void RenderUI()
        {
            // Fields are cleared first so that any early return below leaves an empty page instead
            // of values from a previous Tag.
            this.nameTB.Text = null;
            this.positionCBB.DataSource = null;
            this.infoRTB.Text = null;

            JToken pathJToken = this.Tag as JToken;
            if (pathJToken == null)
            {
                return;
            }

            JToken moduleJToken = pathJToken["Module"];
            if (moduleJToken == null)
            {
                return;
            }

            string parentId = pathJToken.Value<string>("ParentId");
            string GSDId = moduleJToken.Value<string>("GSDId");
            string allowedInSlots = moduleJToken.Value<string>("AllowedInSlots");
            // Without an AllowedInSlots value the page stays empty: name, info and positions are
            // not shown.
            if (string.IsNullOrEmpty(allowedInSlots))
            {
                return;
            }

            string name = moduleJToken.Value<string>("Name");
            string info = moduleJToken.Value<string>("Info");

            this.nameTB.Text = name;
            this.infoRTB.Text = info;

            // This table backs the drop-down: Id becomes the selected value and Name the displayed
            // text.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Id");
            dataTable.Columns.Add("Name");

            log.Debug("调用配置模块获取可用的PROFINET模块位置列表");
            JArray positionJArray = null;

            JToken filterJToken = new JObject();
            filterJToken["ParentId"] = parentId;
            filterJToken["GSDId"] = GSDId;

            // positionJArray is read right after Request() returns, so the list is shown only if
            // the Success callback has set it by then. On error it stays null and the drop-down
            // stays empty.
            this.ServerClient.CreateRequest("/Config/ProfiNet/Module/GetFreePositionList", filterJToken).Success((object positionListObject) =>
            {
                log.Debug("配置模块成功获取可用的PROFINET模块位置列表");
                positionJArray = positionListObject as JArray;

            }).Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取可用的PROFINET模块位置列表");

            }).Request();
            if (positionJArray == null)
            {
                return;
            }
            // An empty list returns here, which also keeps the SelectedIndex = 0 below from
            // running on a table with no rows.
            if (positionJArray.Count < 1)
            {
                return;
            }

            foreach (JToken item in positionJArray)
            {
                string _id = item.Value<string>("Id");
                string _name = item.Value<string>("Name");

                DataRow dataRow = dataTable.NewRow();
                dataRow["Id"] = _id;
                dataRow["Name"] = _name;

                dataTable.Rows.Add(dataRow);
            }

            this.positionCBB.DisplayMember = "Name";
            this.positionCBB.ValueMember = "Id";
            this.positionCBB.DataSource = dataTable;
            // Example: a reply with two entries whose Ids are A and B gives two rows, and index 0
            // preselects A.
            this.positionCBB.SelectedIndex = 0;
        }

        /// <summary>
        /// 图形界面关闭
        /// </summary>
        public void CloseUI()
        {
            this.LanguageHelper = null;
            this.GUIStack = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// 构造PROFINET模块添加页面
        /// </summary>
        public ProfiNetModuleAddPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查输入，获取模块信息
        /// </summary>
        /// <returns>模块信息</returns>
        public JToken Check()
        {
            // Null is the result of every failed check, so the caller gets a token only when Tag,
            // Module and a selected position are all present.
            JToken moduleJToken = null;
            JToken pathJToken = this.Tag as JToken;
            if (pathJToken == null)
            {
                return moduleJToken;
            }

            JToken ProfinetMasterUnitJToken = pathJToken["Module"];
            if (ProfinetMasterUnitJToken == null)
            {
                return moduleJToken;
            }

            string parentId = pathJToken.Value<string>("ParentId");
            string TGSDId = ProfinetMasterUnitJToken.Value<string>("TGSDId");

            // SelectedItem is a DataRowView because the drop-down is bound to the DataTable built
            // in RenderUI. It is null when that table was never bound.
            DataRowView positionDataRowView = this.positionCBB.SelectedItem as DataRowView;
            if (positionDataRowView == null)
            {
                string messageHint = this.LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string message = this.LanguageHelper.Translate("${ProfiNet.GUI.Module.PositionNULL}");
                // Only the missing-position case tells the user; the earlier null returns are
                // silent. GUIStack.Peek() supplies the owner window for the message box.
                MessageBox.Show(this.GUIStack.Peek(), message, messageHint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return moduleJToken;
            }
            string positionId = positionDataRowView["Id"].ToString();
            string positionName = positionDataRowView["Name"].ToString();


            // The returned object carries the parent id, TGSDId, and the chosen position's id and
            // display name.
            moduleJToken = new JObject();
            moduleJToken["ParentId"] = parentId;
            moduleJToken["TGSDId"] = TGSDId;
            moduleJToken["PositionId"] = positionId;
            moduleJToken["PositionName"] = positionName;

            return moduleJToken;
        }
    }
}

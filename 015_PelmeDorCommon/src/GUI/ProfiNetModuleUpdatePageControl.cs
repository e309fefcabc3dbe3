/*
 * Shows an existing module's name, info and position in a form where only the position can be
 * changed, and builds a change request from it. RenderUI reads the module token in Tag and puts
 * the module's current position first in a table. It appends the free positions that the event
 * server returns for the same parent and GSD id, binds the table to the drop-down and preselects
 * the current position. Check reads the same Tag and the selected row and returns a JObject with
 * the module id and the new position, or null. The class carries the Obsolete attribute.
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
    /// PROFINET模块更新页面
    /// 
    /// CreateTime：2023/9/22 15:11:26
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModuleUpdatePageControl", Type = typeof(ProfiNetModuleUpdatePageControl))]
    [Obsolete]
    public partial class ProfiNetModuleUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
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
            // Unlike the add page, fields are not cleared here, so each early return leaves the
            // controls as they were.
            JToken moduleJToken = this.Tag as JToken;
            if (moduleJToken == null)
            {
                return;
            }

            string parentId = moduleJToken.Value<string>("ParentId");
            string GSDId = moduleJToken.Value<string>("GSDId");
            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            // Fixed modules return before anything is bound, and Check also returns null for them.
            if (isFixed)
            {
                return;
            }
            string positionId = moduleJToken.Value<string>("PositionId");
            string positionName = moduleJToken.Value<string>("PositionName");
            // Both the current id and name are needed because they form the first row of the
            // table.
            if (string.IsNullOrEmpty(positionId) || string.IsNullOrEmpty(positionName))
            {
                return;
            }

            string name = moduleJToken.Value<string>("GSDName");
            string info = moduleJToken.Value<string>("GSDInfo");

            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Id");
            dataTable.Columns.Add("Name");

            // The current position goes in first, so it stays selectable even when the server
            // returns no free positions.
            DataRow dataRow = dataTable.NewRow();
            dataRow["Id"] = positionId;
            dataRow["Name"] = positionName;
            dataTable.Rows.Add(dataRow);

            log.Debug("调用配置模块获取可用的PROFINET模块位置列表");
            JArray positionJArray = null;

            JToken filterJToken = new JObject();
            filterJToken["ParentId"] = parentId;
            filterJToken["GSDId"] = GSDId;

            // If the request fails or returns nothing, the table still holds the current position,
            // so from here on the drop-down has at least one row.
            this.ServerClient.CreateRequest("/Config/ProfiNet/Module/GetFreePositionList", filterJToken).Success((object positionListObject) =>
            {
                log.Debug("配置模块成功获取可用的PROFINET模块位置列表");
                positionJArray = positionListObject as JArray;

            }).Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取可用的PROFINET模块位置列表");

            }).Request();
            if (positionJArray != null && positionJArray.Count > 0)
            {
                foreach (JToken item in positionJArray)
                {
                    string _id = item.Value<string>("Id");
                    string _name = item.Value<string>("Name");

                    DataRow dr = dataTable.NewRow();
                    dr["Id"] = _id;
                    dr["Name"] = _name;

                    dataTable.Rows.Add(dr);
                }
            }

            this.nameTB.Text = name;
            this.positionCBB.DisplayMember = "Name";
            this.positionCBB.ValueMember = "Id";
            this.positionCBB.DataSource = dataTable;
            // Example: a current position of P1 "Slot 1" and a reply with P2 "Slot 2" give rows P1
            // and P2. SelectedValue P1 picks the first row, so unchanged input keeps the current
            // position.
            this.positionCBB.SelectedValue = positionId;
            this.infoRTB.Text = info;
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
        /// 构造PROFINET模块更新页面
        /// </summary>
        public ProfiNetModuleUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查输入，获取模块信息
        /// </summary>
        /// <returns>模块信息</returns>
        public JToken Check()
        {
            JToken moduleJToken = null;
            JToken pathJToken = this.Tag as JToken;
            if (pathJToken == null)
            {
                return moduleJToken;
            }

            // Virtual and fixed modules produce null without a message, so the caller gets no
            // update for them.
            bool isVirtual = pathJToken.Value<bool>("IsVirtual");
            if (isVirtual)
            {
                return moduleJToken;
            }

            bool isFixed = pathJToken.Value<bool>("IsFixed");
            if (isFixed)
            {
                return moduleJToken;
            }

            // This is null when RenderUI returned before binding the table, and the user is then
            // told that no position is chosen.
            DataRowView positionDataRowView = this.positionCBB.SelectedItem as DataRowView;
            if (positionDataRowView == null)
            {
                string messageHint = this.LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string message = this.LanguageHelper.Translate("${ProfiNet.GUI.Module.PositionNULL}");
                MessageBox.Show(this.GUIStack.Peek(), message, messageHint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return moduleJToken;
            }
            string positionId = positionDataRowView["Id"].ToString();
            string positionName = positionDataRowView["Name"].ToString();

            // The module's own Id from Tag becomes ModuleId. Parent and GSD id are not sent back,
            // only the new position's id and name.
            string id = pathJToken.Value<string>("Id");
            moduleJToken = new JObject();
            moduleJToken["ModuleId"] = id;
            moduleJToken["PositionId"] = positionId;
            moduleJToken["PositionName"] = positionName;

            return moduleJToken;
        }
    }
}

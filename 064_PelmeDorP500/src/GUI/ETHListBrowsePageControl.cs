/*
 * Shows the enabled network ports of one parent node in a read-only grid, and opens the port-list
 * edit dialog on double-click. The caller sets Tag to a JToken for the parent node and then calls
 * RenderUI. The control takes the parent's "Id", asks the server for the enabled ports with that
 * id, and adds one row per port. CloseUI drops the references to the session, server client and
 * GUI stack.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "ETHListBrowsePageControl", Type = typeof(ETHListBrowsePageControl))]
    public partial class ETHListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 类字段

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Session used to resolve the edit form by its bean name when a cell is double-clicked.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// Client that sends the enabled-port list request in RenderUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Resolved under the resource name "GUIStack"; its top item becomes the owner window of
        /// the edit dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion 类字段

        #region IAppUIRender 成员
        /// <summary>
        /// Rebuilds the grid from scratch. Rows are cleared first, so calling it again after an
        /// edit does not duplicate ports. Without a JToken Tag the grid is simply left empty.
        /// </summary>
        public void RenderUI()
        {
            // Layout stays suspended through the clear and all the adds, and is resumed with a
            // layout pass at the end on every path.
            this.dataGridView.SuspendLayout();
            this.dataGridView.Rows.Clear();

            JToken nodeConfigurationJToken = this.Tag as JToken;

            if (nodeConfigurationJToken != null)
            {
                // The parent's "Id" becomes the ParentId filter, and Enable set to true asks only
                // for enabled ports.
                string parentId = nodeConfigurationJToken.Value<string>("Id");
                //调用数据库模块获取网络端口列表
                log.Debug("调用数据库模块获取网络端口列表");
                JArray portJArray = null;
                JToken requestJToken = new JObject();
                requestJToken["ParentId"] = parentId;
                requestJToken["Enable"] = true;

                // The callbacks only store the result or log the error. The array is read after
                // Request() returns, so rows appear only if Success has run by then. A failure or
                // a non-array result leaves the grid empty.
                this.ServerClient.CreateRequest("/ETH/GetPortListByEnable", requestJToken)
                .Success((object portListObject) =>
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取网络端口列表");
                })
                .Request();

                // A null array and an empty one lead to the same result: no rows are added.
                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (JToken portJToken in portJArray)
                    {
                        // A key that is missing from the port gives a null value, which shows as a
                        // blank cell.
                        string name = portJToken.Value<string>("Name");
                        string portType = portJToken.Value<string>("PortType");
                        string ipAddress = portJToken.Value<string>("IPAddress");
                        string description = portJToken.Value<string>("Description");

                        //数据源

                        DataGridViewRow newRow = new DataGridViewRow();

                        // Cells go in at positions 0 to 3 to match the designer's column order:
                        // Name, PortType, IPAddress, Description.
                        DataGridViewTextBoxCell nameTextBoxCell = new DataGridViewTextBoxCell();
                        nameTextBoxCell.Value = name;
                        newRow.Cells.Insert(0, nameTextBoxCell);

                        DataGridViewTextBoxCell portTypeTextBoxCell = new DataGridViewTextBoxCell();
                        portTypeTextBoxCell.Value = portType;
                        newRow.Cells.Insert(1, portTypeTextBoxCell);


                        DataGridViewTextBoxCell ipAddressTextBoxCell = new DataGridViewTextBoxCell();
                        ipAddressTextBoxCell.Value = ipAddress;
                        newRow.Cells.Insert(2, ipAddressTextBoxCell);

                        DataGridViewTextBoxCell descriptionTextBoxCell = new DataGridViewTextBoxCell();
                        descriptionTextBoxCell.Value = description;
                        newRow.Cells.Insert(3, descriptionTextBoxCell);

                        this.dataGridView.Rows.Add(newRow);
                    }
                }
            }

            this.dataGridView.ResumeLayout(true);
        }

        #endregion IAppUIRender 成员

        #region IAppUICloser 成员

        public void CloseUI()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;
        }

        #endregion IAppUICloser 成员

        public ETHListBrowsePageControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The clicked row and column are not used. Any double-click on cell content opens the
        /// editor for the whole port list of the parent, not for the clicked port.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

            // 双击网络端口编辑界面
            JToken nodeConfigurationJToken = this.Tag as JToken;

            // 设计配置界面对象的Tag属性
            if (nodeConfigurationJToken != null)
            {
                // The form is modal. RenderUI runs only after it closes, so the grid picks up
                // whatever the dialog changed.
                UpdateETHListPageForm form = this.AppSession.GetAppBean("UpdateETHListPageForm").GetValue<UpdateETHListPageForm>();
                form.Tag = nodeConfigurationJToken;
                form.ShowDialog(this.GUIStack.Peek());
                this.RenderUI();
            }
        }
    }
}

/*
 * Lists the PROFINET slave devices under the parent whose Id is in the control's Tag, showing each
 * device's PNName, PositionName and GSDInfo in a read-only grid. RenderUI asks the business module
 * for the list and fills the grid, and CloseUI drops the client, after which RenderUI cannot run.
 */
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUIAttribute(Name = "ProfiNetSlaveDeviceHubBrowsePageControl", Type = typeof(ProfiNetSlaveDeviceHubBrowsePageControl))]
    public partial class ProfiNetSlaveDeviceHubBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        public ProfiNetSlaveDeviceHubBrowsePageControl()
        {
            InitializeComponent();
        }

        public void CloseUI()
        {
            ServerClient = null;
        }
        public void RenderUI()
        {
            JToken InputData = this.Tag as JToken;
            // Without a JToken in Tag nothing is cleared or requested, so the previous rows stay.
            if (InputData == null) return;
            string ParentId = InputData.Value<string>("Id");
            dataGridView.SuspendLayout();
            // Rows are cleared before the request, so a failed or empty reply leaves an empty
            // grid.
            dataGridView.Rows.Clear();
            #region 发送给业务消息 获取设备列表的服务
            log.Debug("调用业务模块获取PROFINET从站设备列表");
            JArray deviceJArray = null;
            // deviceJArray is read right after Request() returns, so rows appear only if the
            // Success callback has already run by then.
            ServerClient.CreateRequest("/Business/ProfiNet/Slave/GetDeviceList",ParentId).Success((deviceListObject) =>
            {
                log.Debug("业务模块成功获取PROFINET从站设备列表");
                deviceJArray = deviceListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "业务模块未能成功获取PROFINET从站设备列表");
            }).Request();
            if (deviceJArray != null && deviceJArray.Count >= 1)
            {
                foreach (JToken Item in deviceJArray)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    string name = Item.Value<string>("PNName");
                    string position = Item.Value<string>("PositionName");
                    string description = Item.Value<string>("GSDInfo");
                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = name;
                    // Indexes 0, 1 and 2 follow the grid's column order in InitializeComponent:
                    // name, position, description.
                    row.Cells.Insert(0, nameCell);
                    DataGridViewTextBoxCell positionCell = new DataGridViewTextBoxCell();
                    positionCell.Value = position;
                    row.Cells.Insert(1, positionCell);
                    DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                    descriptionCell.Value = description;
                    row.Cells.Insert(2, descriptionCell);
                    dataGridView.Rows.Add(row);
                }
            }
            #endregion
            dataGridView.ResumeLayout(true);
        }
    }
}

/*
 * Shows one controller device in a read-only grid. RenderUI clears the grid, sends
 * "/CPU/GetDevice" through the injected ServerClient and adds one row built from the returned
 * token's Name, DeviceType, IPAddress and Description. ServerClient must be injected before
 * RenderUI runs. CloseUI drops it.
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
    /// <summary>
    /// 控制器列表界面: the resource node's page, listing the resource's CPU (/CPU/GetDevice).
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = nameof(CPUHubBrowsePageControl), Type = typeof(CPUHubBrowsePageControl))]
    public class CPUHubBrowsePageControl : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        private readonly DataGridView dataGridView = new DataGridView();

        public CPUHubBrowsePageControl()
        {
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.ReadOnly = true;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Each pair gives a column name and its header text; the columns are added in this
            // order, which must match the order of values passed to Rows.Add in RenderUI.
            foreach (var (column, header) in new[] { ("Name", "Name"), ("DeviceType", "Device type"), ("IPAddress", "IP address"), ("Description", "Description") })
            {
                dataGridView.Columns.Add(column, header);
            }
            Controls.Add(dataGridView);
        }

        public void RenderUI()
        {
            dataGridView.Rows.Clear();
            JToken deviceJToken = null;
            // deviceJToken is read right after Request() returns, so a row appears only if Success
            // has already run by then.
            ServerClient.CreateRequest("/CPU/GetDevice")
                .Success(deviceObject => { deviceJToken = deviceObject as JToken; })
                .Error(ex => { log.Error(ex, "数据库模块未能成功获取控制器设备"); })
                .Request();
            // Covers the error path and a result that is null or not a JToken. A missing property
            // gives a null cell rather than an exception.
            if (deviceJToken == null) { return; }
            dataGridView.Rows.Add(deviceJToken.Value<string>("Name"), deviceJToken.Value<string>("DeviceType"),
                deviceJToken.Value<string>("IPAddress"), deviceJToken.Value<string>("Description"));
        }

        public void CloseUI()
        {
            // After this the page holds no client, so RenderUI cannot run again until one is
            // injected.
            ServerClient = null;
        }
    }
}

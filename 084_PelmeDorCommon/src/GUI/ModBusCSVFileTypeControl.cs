/*
 * A drop-down control that fetches a list of ModBus CSV file types from the event server and
 * reports the value of the chosen entry. When the control loads, RenderUI takes a config key from
 * Tag, requests the list for that key and binds each item's Name and Value to the combo box. Tag
 * must therefore be set before the control loads; with no key, nothing is fetched and the box
 * stays empty. CloseUI drops the server client reference, so later calls to RenderUI need a new
 * one.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ModBusCSVFileTypeControl", Type = typeof(ModBusCSVFileTypeControl))]
    public partial class ModBusCSVFileTypeControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient = null;
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Gives the Value column of the selected row. A JSON item without a Value is stored as
        /// DBNull, so this returns null for it, just as it does when nothing is selected.
        /// </summary>
        public string FileType
        {
            get { return fileTypeCBB.SelectedValue as string; }
        }
        public ModBusCSVFileTypeControl()
        {
            InitializeComponent();
        }

        private void ModBusCSVFileTypeControl_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        public void RenderUI()
        {
            // The config key is passed in through Tag. A null, non-string or empty Tag leaves the
            // combo box exactly as it was.
            string configKey = this.Tag as string;
            if (string.IsNullOrEmpty(configKey)) return;
            log.Debug("调用配置模块获取ModBusCSV文件类型列表");
            JArray fileTypeJArray = null;
            ServerClient.CreateRequest("/Config/ModBus/CSV/GetFileTypeList", configKey)
                .Success(fileTypeListObject =>
                {
                    log.Debug("配置模块成功获取ModBusCSV文件类型列表");
                    fileTypeJArray = fileTypeListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取ModBusCSV文件类型列表");
                }).Request();

            // The list is read right after Request() returns, so it is bound only if the Success
            // callback has already run by then. A failed request or an empty array leaves the old
            // entries in place.
            if (fileTypeJArray != null && fileTypeJArray.Count > 0)
            {
                this.SuspendLayout();
                // Any earlier data source is unbound and Items are cleared before DataSource is set,
                // because WinForms does not allow Items to be changed while a data source is bound.
                fileTypeCBB.DataSource = null;
                fileTypeCBB.Items.Clear();

                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                // Items lacking Name or Value give null here and are still added as rows.
                foreach (JToken fileTypeJToken in fileTypeJArray)
                {
                    string Name = fileTypeJToken.Value<string>("Name");
                    string Value = fileTypeJToken.Value<string>("Value");
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["Name"] = Name;
                    dataRow["Value"] = Value;
                    dataTable.Rows.Add(dataRow);
                }
                fileTypeCBB.DisplayMember = "Name";
                fileTypeCBB.ValueMember = "Value";
                fileTypeCBB.DataSource = dataTable;
                // The first row is selected, so FileType has a value as soon as the list is bound.
                fileTypeCBB.SelectedIndex = 0;
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Releases the server client when the hosting form closes. It does not clear the bound
        /// list.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
        }
    }
}

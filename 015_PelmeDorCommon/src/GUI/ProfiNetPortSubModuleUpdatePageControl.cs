/*
 * Lets the user move one port submodule to another position, then turns the choice into a request
 * object. RenderUI reads the module from the Tag JToken and builds a two-column Id/Name table
 * whose first row is the current position, followed by the free positions returned by the
 * configuration service. That table becomes the combo box's data source with the current position
 * selected. Check later reads the selected row and returns ModuleId, PositionId and PositionName,
 * or null when the module cannot be moved or nothing is selected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetPortSubModuleUpdatePageControl", Type = typeof(ProfiNetPortSubModuleUpdatePageControl))]
    public partial class ProfiNetPortSubModuleUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Check uses Peek() as the owner window for its error message box.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();


        public ProfiNetPortSubModuleUpdatePageControl()
        {
            InitializeComponent();
        }//end ProfiNetPortSubModuleUpdatePageControl

        /// <summary>
        /// Returns null without a message for a missing Tag or a virtual or fixed module; these are
        /// the same cases where RenderUI never binds the combo box.
        /// </summary>
        public JToken Check()
        {
            JToken resultObject = null;

            JToken tagObject = this.Tag as JToken;
            if (tagObject == null) return resultObject;


            bool isVirtual = tagObject.Value<bool>("IsVirtual");
            if (isVirtual == true) return resultObject;

            bool isFixed = tagObject.Value<bool>("IsFixed");
            if (isFixed == true) return resultObject;


            // With a DataTable as DataSource the combo items are DataRowView objects, so anything
            // else, or no selection, counts as no position chosen.
            DataRowView selectedRow = positionCBB.SelectedItem as DataRowView;
            if (selectedRow == null)
            {
                string errorMsg = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string positionNULL = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.PositionNULL}");
                // Shows a translated error and returns null, so a caller has to treat null as no
                // update.
                MessageBox.Show(GUIStack.Peek(), positionNULL, errorMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return resultObject;
            }


            // Column names match the DataTable built in RenderUI; renaming either side breaks this
            // lookup.
            string positionId = selectedRow["Id"].ToString();
            string positionName = selectedRow["Name"].ToString();

            string id = tagObject.Value<string>("Id");
            
            // An unchanged selection still yields a full object holding the current position.
            resultObject = new JObject();
            resultObject["ModuleId"] = id;
            resultObject["PositionId"] = positionId;
            resultObject["PositionName"] = positionName;

            return resultObject;
        }//end Check

        /// <summary>
        /// Must run before Check, since Check reads positionCBB.SelectedItem, which this method
        /// fills.
        /// </summary>
        public void RenderUI()
        {
            JToken tagObject = this.Tag as JToken;
            if (tagObject == null) return;


            string parentId = tagObject.Value<string>("ParentId");
            string gsdId = tagObject.Value<string>("GSDId");

            bool isVirtual = tagObject.Value<bool>("IsVirtual");
            // Virtual or fixed modules return early, leaving every control empty and unbound.
            if (isVirtual == true) return;

            bool isFixed = tagObject.Value<bool>("IsFixed");
            if (isFixed == true) return;

            string positionId = tagObject.Value<string>("PositionId");
            string positionName = tagObject.Value<string>("PositionName");
            // Without a current position nothing is bound, because that position is needed as the
            // table's first row and the default selection.
            if (String.IsNullOrEmpty(positionId)) return;
            if (String.IsNullOrEmpty(positionName)) return;

            string name = tagObject.Value<string>("Name");
            string info = tagObject.Value<string>("Info");


            // The current position is added before the free ones, since a list of only free
            // positions would not contain the slot the module already has.
            DataTable dataTable1 = new DataTable();
            dataTable1.Columns.Add("Id");
            dataTable1.Columns.Add("Name");
            DataRow dataRow1 = dataTable1.NewRow();
            dataRow1["Id"] = positionId;
            dataRow1["Name"] = positionName;
            dataTable1.Rows.Add(dataRow1);

            //根据GSD文档ID和位置获取可用的端口子模块位置列表
            log.Debug("调用配置模块获取可用的PROFINET端口子模块位置列表");
            JArray positionJArray = null;
            JToken p = new JObject();
            p["ParentId"] = parentId;
            p["GSDId"] = gsdId;

            // The request sends ParentId and GSDId; the result is read right after Request()
            // returns, and if it is not a JArray only the current position is offered.
            ServerClient.CreateRequest("/Config/ProfiNet/Port/Sub/Module/GetFreePositionList", p).
                Success(delegate (object positionListObject)
                {
                    log.Debug("配置模块成功获取可用的PROFINET端口子模块位置列表");
                    positionJArray = positionListObject as JArray;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "配置模块未能成功获取可用的PROFINET端口子模块位置列表");
                }).
                Request();

            if (positionJArray != null && positionJArray.Count > 0)
            {
                foreach (JToken infoObject in positionJArray)
                {
                    string positionId1 = infoObject.Value<string>("Id");
                    string positionName1 = infoObject.Value<string>("Name");

                    // Each free position adds one row, e.g. current P1 plus free P3 and P4 gives
                    // three choices, with P1 first.
                    DataRow dataRow = dataTable1.NewRow();
                    dataRow["Id"] = positionId1;
                    dataRow["Name"] = positionName1;
                    dataTable1.Rows.Add(dataRow);
                }
            }

            nameTB.Text = name;
            // Display and value members are set before DataSource so binding uses them at once.
            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            positionCBB.DataSource = dataTable1;
            // Set after DataSource so the item with the matching Id already exists to be selected.
            positionCBB.SelectedValue = positionId;
            infoRTB.Text = info;
        }//end RenderUI

        /// <summary>
        /// Releases the three services; RenderUI and Check dereference them, so neither should run
        /// after this.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }//end CloseUI
    }//end ProfiNetPortSubModuleUpdatePageControl
}//end namespace

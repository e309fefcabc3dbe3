/*
 * Shows one PROFINET module so its position can be changed, and turns the chosen position into an
 * update payload. The caller puts the module as a JToken in Tag. RenderUI fills read-only boxes
 * for name, releases, serial and info, plus a position list built from the current position and
 * the free positions asked from the server. Check then reads the chosen list row back. CloseUI
 * clears the three outside references, so RenderUI and Check must run before it.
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

using TorvoLin;

namespace PelmeDor.Common.GUI
{

    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModule2UpdatePageControl", Type = typeof(ProfiNetModule2UpdatePageControl))]
    public partial class ProfiNetModule2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 服务端

        /// <summary>
        /// Sends requests to the configuration side; it is set from outside, used by RenderUI for
        /// the free-position list and cleared by CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 多语言

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        #region GUI栈

        /// <summary>
        /// Peek() supplies the owner window for the error box shown in Check.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProfiNetModule2UpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // The module arrives through Tag; without a JToken there, the control keeps its
            // designer contents.
            JToken module = Tag as JToken;
            if (module == null)
            {
                return;
            }
            string parentId = module.Value<string>("ParentId");
            string gsdId = module.Value<string>("GSDId");
            // A missing IsFixed reads as false with Value<bool>; for a fixed module nothing is
            // filled and the position list stays empty.
            bool isFixed = module.Value<bool>("IsFixed");
            if (isFixed)
            {
                return;
            }
            string positionId = module.Value<string>("PositionId");
            string positionName = module.Value<string>("PositionName");
            // Both the current position's id and name are needed for the first list row; if either
            // is empty, rendering stops and the list stays unbound.
            if (string.IsNullOrEmpty(positionId))
            {
                return;
            }
            if (string.IsNullOrEmpty(positionName))
            {
                return;
            }
            string hardwareRelease = module.Value<string>("HardwareRelease");
            string softwareRelease = module.Value<string>("SoftwareRelease");
            string serialNumber = module.Value<string>("SerialNumber");
            string gsdName = module.Value<string>("GSDName");
            string gsdInfo = module.Value<string>("GSDInfo");

            // Id/Name table bound to the combo box; the current position is added first so it can
            // be kept even if the free-position reply leaves it out.
            DataTable positionTable = new DataTable();
            positionTable.Columns.Add("Id");
            positionTable.Columns.Add("Name");

            DataRow firstPositionRow = positionTable.NewRow();
            firstPositionRow["Id"] = positionId;
            firstPositionRow["Name"] = positionName;
            positionTable.Rows.Add(firstPositionRow);

            log.Debug("调用配置模块获取可用的PROFINET模块位置列表");
            // positionJArray is set only inside the Success callback, so the loop below sees rows
            // only if that callback has run by the time Request() returns. After an error or a
            // non-array result it stays null, and the list holds just the current position.
            JArray positionJArray = null;
            JToken positionListArgs = new JObject();
            positionListArgs["ParentId"] = parentId;
            positionListArgs["GSDId"] = gsdId;
            ServerClient.CreateRequest("/Config/ProfiNet/Module/GetFreePositionList", positionListArgs).Success(delegate (object positionListObject)
            {
                log.Debug("配置模块成功获取可用的PROFINET模块位置列表");
                positionJArray = positionListObject as JArray;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "配置模块未能成功获取可用的PROFINET模块位置列表");
            }).Request();
            // Example: current position P1/"Slot 1" and a reply of [{Id:P2, Name:"Slot 2"}] give
            // the rows "Slot 1" and "Slot 2", with "Slot 1" selected below.
            if (positionJArray != null && positionJArray.Count > 0)
            {
                foreach (JToken moduleItem in positionJArray)
                {
                    string id = moduleItem.Value<string>("Id");
                    string name = moduleItem.Value<string>("Name");
                    DataRow positionRow = positionTable.NewRow();
                    positionRow["Id"] = id;
                    positionRow["Name"] = name;
                    positionTable.Rows.Add(positionRow);
                }
            }
            nameTB.Text = gsdName;
            // DisplayMember and ValueMember are set before DataSource so the binding is made with
            // these columns; SelectedValue then picks the row whose Id equals the current
            // position.
            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            positionCBB.DataSource = positionTable;
            positionCBB.SelectedValue = positionId;
            hardwareReleaseTB.Text = hardwareRelease;
            softwareReleaseTB.Text = softwareRelease;
            serialNumberTB.Text = serialNumber;
            infoRTB.Text = gsdInfo;
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // After this, RenderUI and Check would dereference null fields, so this must be the
            // last call on the control.
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <returns>检查完成的数据载荷</returns>
        public JToken Check()
        {
            // Null is returned whenever there is no update: no module, a virtual or fixed module,
            // or no position chosen (after the error box). A caller cannot tell these cases apart
            // from the result.
            JToken updatePayload = null;
            JToken module = Tag as JToken;
            if (module == null)
            {
                return updatePayload;
            }
            bool isVirtual = module.Value<bool>("IsVirtual");
            if (isVirtual)
            {
                return updatePayload;
            }
            bool isFixed = module.Value<bool>("IsFixed");
            if (isFixed)
            {
                return updatePayload;
            }
            // SelectedItem is a DataRowView of the table bound in RenderUI; it is null when
            // nothing was bound, for example after RenderUI returned early.
            DataRowView positionItem = positionCBB.SelectedItem as DataRowView;
            if (positionItem == null)
            {
                string boxTitle = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string warningText = LanguageHelper.Translate("${ProfiNet.GUI.Module.PositionNULL}");
                MessageBox.Show(GUIStack.Peek(), warningText, boxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return updatePayload;
            }
            // The payload carries the module Id plus the chosen row's Id and Name, for example
            // {ModuleId, PositionId:"P2", PositionName:"Slot 2"}. It is built even when the
            // current position is kept.
            string positionId = positionItem["Id"].ToString();
            string positionName = positionItem["Name"].ToString();
            string moduleId = module.Value<string>("Id");
            updatePayload = new JObject();
            updatePayload["ModuleId"] = moduleId;
            updatePayload["PositionId"] = positionId;
            updatePayload["PositionName"] = positionName;
            return updatePayload;
        }

    }
}

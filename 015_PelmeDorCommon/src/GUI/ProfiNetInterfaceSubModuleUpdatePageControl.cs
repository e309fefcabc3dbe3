/*
 * Shows a read-only name and position for the sub-module described by the JToken in Tag, and lets
 * the user pick an update time and a send clock from two lists fetched from the server. RenderUI
 * resets the controls, fills the text boxes, then requests the time list and the cycle list in
 * turn, binding each to its drop-down and preselecting the value stored in Tag. Check reads both
 * selections back, shows an error box for the first empty one, and otherwise returns a new JObject
 * with ModuleId, SendClock and UpdateTimeValue.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Input arrives only through Tag and output leaves only through Check's return value; the
    /// controls hold all other state.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetInterfaceSubModuleUpdatePageControl", Type = typeof(ProfiNetInterfaceSubModuleUpdatePageControl))]
    public class ProfiNetInterfaceSubModuleUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Dereferenced without a null check by both list requests, so it must be set before
        /// RenderUI runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// LanguageHelper supplies the texts of Check's error boxes, and GUIStack.Peek() is their
        /// owner window.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void RenderUI()
        {
            // Clearing comes first so that a Tag that is not a JToken, or a failed or empty fetch,
            // leaves blank controls instead of values from an earlier render.
            nameTB.Text = null;
            positionTB.Text = null;
            updateTimeCBB.SelectedIndex = -1;
            updateTimeCBB.DataSource = null;
            sendClockCBB.SelectedIndex = -1;
            sendClockCBB.DataSource = null;
            if (!(Tag is JToken jsonToken)) return;
            string gsdName = jsonToken.Value<string>("GSDName");
            string positionName = jsonToken.Value<string>("PositionName");
            string updateTimeValue = jsonToken.Value<string>("UpdateTimeValue");
            string sendClock = jsonToken.Value<string>("SendClock");
            nameTB.Text = gsdName;
            positionTB.Text = positionName;
            log.Debug("调用配置模块获取PROFINET更新时间列表");
            JArray timeJArray = null;
            // timeJArray is read right after Request() returns, so it is set only if Success has
            // already run by then; an error or a result that is not a JArray leaves it null.
            ServerClient.CreateRequest("/Config/ProfiNet/Update/GetTimeList", null)
            .Success((timeListObject) =>
            {
                log.Debug("配置模块成功获取PROFINET更新时间列表");
                timeJArray = timeListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取PROFINET更新时间列表");
            })
            .Request();
            // A missing or empty time list returns before the cycle list is requested, so
            // sendClockCBB also stays empty.
            if (timeJArray == null) return;
            if (timeJArray.Count < 1) return;
            // The columns are untyped, so each cell holds the string read from the JSON item.
            System.Data.DataTable timeDataTable = new System.Data.DataTable();
            timeDataTable.Columns.Add("Name");
            timeDataTable.Columns.Add("Value");
            foreach (JToken timeJToken in timeJArray)
            {
                string timeName = timeJToken.Value<string>("Name");
                string timeValue = timeJToken.Value<string>("Value");
                System.Data.DataRow timeDataRow = timeDataTable.NewRow();
                timeDataRow["Name"] = timeName;
                timeDataRow["Value"] = timeValue;
                timeDataTable.Rows.Add(timeDataRow);
            }
            updateTimeCBB.DisplayMember = "Name";
            updateTimeCBB.ValueMember = "Value";
            updateTimeCBB.DataSource = timeDataTable;
            // Set after DataSource so the binding exists: with UpdateTimeValue "4" in Tag and a
            // row {Name "A", Value "4"}, that row is selected and "A" is shown; a value matching
            // no row leaves nothing selected.
            updateTimeCBB.SelectedValue = updateTimeValue;
            log.Debug("调用配置模块获取PROFINET更新周期列表");
            JArray cycleJArray = null;
            ServerClient.CreateRequest("/Config/ProfiNet/Update/GetCycleList", null)
            .Success((cycleListObject) =>
            {
                log.Debug("配置模块成功获取PROFINET更新周期列表");
                cycleJArray = cycleListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取PROFINET更新周期列表");
            })
            .Request();
            if (cycleJArray == null) return;
            if (cycleJArray.Count < 1) return;
            System.Data.DataTable cycleDataTable = new System.Data.DataTable();
            cycleDataTable.Columns.Add("Name");
            cycleDataTable.Columns.Add("Value");
            foreach (JToken cycleJToken in cycleJArray)
            {
                string cycleName = cycleJToken.Value<string>("Name");
                string cycleValue = cycleJToken.Value<string>("Value");
                System.Data.DataRow cycleDataRow = cycleDataTable.NewRow();
                cycleDataRow["Name"] = cycleName;
                cycleDataRow["Value"] = cycleValue;
                cycleDataTable.Rows.Add(cycleDataRow);
            }
            sendClockCBB.DisplayMember = "Name";
            sendClockCBB.ValueMember = "Value";
            sendClockCBB.DataSource = cycleDataTable;
            sendClockCBB.SelectedValue = sendClock;
        }

        /// <summary>
        /// Only the references are cleared; Check dereferences LanguageHelper and GUIStack, so it
        /// has to run before this.
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        private System.ComponentModel.IContainer components = null;

        public ProfiNetInterfaceSubModuleUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when Tag is not a JToken or a selection is empty; the add form then sends
        /// no request.
        /// </summary>
        public JToken Check()
        {
            JToken updateInfoJToken = null;
            string messageTypeError = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            string messageUpdateTimeValueNull = LanguageHelper.Translate("${ProfiNet.GUI.Interface.Sub.Module.UpdateTimeValueNULL}");
            string messageSendClockNull = LanguageHelper.Translate("${ProfiNet.GUI.Interface.Sub.Module.SendClockNULL}");
            if (!(Tag is JToken jsonToken)) return updateInfoJToken;
            string moduleId = jsonToken.Value<string>("Id");
            // SelectedValue is the Value string of the chosen row, or null with nothing selected;
            // IsNullOrEmpty catches both that and an empty Value.
            string updateTimeValue = updateTimeCBB.SelectedValue as string;
            string sendClock = sendClockCBB.SelectedValue as string;
            // The update time is checked first, so when both are empty only its message appears.
            if (string.IsNullOrEmpty(updateTimeValue))
            {
                MessageBox.Show(
                    GUIStack.Peek(),
                    messageUpdateTimeValueNull,
                    messageTypeError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return updateInfoJToken;
            }
            if (string.IsNullOrEmpty(sendClock))
            {
                MessageBox.Show(
                    GUIStack.Peek(),
                    messageSendClockNull,
                    messageTypeError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return updateInfoJToken;
            }
            // ModuleId comes from Tag's Id, not from the shown name, and is null if Tag has no Id.
            updateInfoJToken = new JObject();
            updateInfoJToken["ModuleId"] = moduleId;
            updateInfoJToken["SendClock"] = sendClock;
            updateInfoJToken["UpdateTimeValue"] = updateTimeValue;
            return updateInfoJToken;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and positions come from the resource file; DropDownList limits both drop-downs to
        /// listed items.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetInterfaceSubModuleUpdatePageControl));
            this.updateTimeLB = new System.Windows.Forms.Label();
            this.updateTimeCBB = new System.Windows.Forms.ComboBox();
            this.sendClockLB = new System.Windows.Forms.Label();
            this.sendClockCBB = new System.Windows.Forms.ComboBox();
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionTB = new System.Windows.Forms.TextBox();
            this.updateTimeUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // updateTimeLB
            // 
            resources.ApplyResources(this.updateTimeLB, "updateTimeLB");
            this.updateTimeLB.Name = "updateTimeLB";
            // 
            // updateTimeCBB
            // 
            resources.ApplyResources(this.updateTimeCBB, "updateTimeCBB");
            this.updateTimeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.updateTimeCBB.Name = "updateTimeCBB";
            // 
            // sendClockLB
            // 
            resources.ApplyResources(this.sendClockLB, "sendClockLB");
            this.sendClockLB.Name = "sendClockLB";
            // 
            // sendClockCBB
            // 
            resources.ApplyResources(this.sendClockCBB, "sendClockCBB");
            this.sendClockCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sendClockCBB.Name = "sendClockCBB";
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionTB
            // 
            resources.ApplyResources(this.positionTB, "positionTB");
            this.positionTB.Name = "positionTB";
            this.positionTB.ReadOnly = true;
            // 
            // updateTimeUnitLB
            // 
            resources.ApplyResources(this.updateTimeUnitLB, "updateTimeUnitLB");
            this.updateTimeUnitLB.Name = "updateTimeUnitLB";
            // 
            // ProfiNetInterfaceSubModuleUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.updateTimeUnitLB);
            this.Controls.Add(this.positionTB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Controls.Add(this.sendClockCBB);
            this.Controls.Add(this.sendClockLB);
            this.Controls.Add(this.updateTimeCBB);
            this.Controls.Add(this.updateTimeLB);
            this.Name = "ProfiNetInterfaceSubModuleUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private Label updateTimeLB;
        private ComboBox updateTimeCBB;
        private Label sendClockLB;
        private ComboBox sendClockCBB;
        private Label nameLB;
        private TextBox nameTB;
        private Label positionLB;
        private TextBox positionTB;
        private Label updateTimeUnitLB;
    }
}

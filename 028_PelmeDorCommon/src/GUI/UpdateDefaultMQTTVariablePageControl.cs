/*
 * Edits one MQTT variable that is held as a JToken in the control's Tag. RenderUI fills the
 * data-type and IO-type drop-downs from two server requests, loads the translated error texts, and
 * copies the token's Name, DataType, IOType, OPC and Description into the controls. CheckVariable
 * then reads the controls back and validates them in a fixed order. It returns an edited copy of
 * the token, or null after showing an error. RenderUI must run before CheckVariable, because it
 * fills the texts CheckVariable shows; CloseUI releases the tables and the injected resources.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI {
    [AppUI(Name = "UpdateDefaultMQTTVariablePageControl", Type = typeof(UpdateDefaultMQTTVariablePageControl))]
    public class UpdateDefaultMQTTVariablePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These are filled through the AppResource attributes, and CloseUI sets all three to null,
        /// so they must be set again before another RenderUI or CheckVariable.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Backing tables for the two drop-downs, each with a Name column (shown) and a Value
        /// column (stored); they are created on the first RenderUI and disposed in CloseUI.
        /// </summary>
        private DataTable DataTypeDataTable = null;
        private DataTable IOTypeDataTable = null;

        /// <summary>
        /// Translated message texts, set by RenderUI and shown by CheckVariable; they stay null
        /// until RenderUI has run with a JToken in Tag.
        /// </summary>
        private string ErrorText;
        private string NameNULLText;
        private string NameRepeatText;
        private string NameTooLongText;
        private string DataTypeNULLText;
        private string IOTypeNULLText;

        private IContainer components = null;
        private Label nameLB;
        private Label dataTypeLB;
        private Label ioTypeLB;
        private Label descriptionLB;
        private VariableNameBox2 nameTB;
        private ComboBox dataTypeCBB;
        private ComboBox ioTypeCBB;
        private RichTextBox descriptionRTB;
        private CheckBox opcCB;

        public UpdateDefaultMQTTVariablePageControl() {
            InitializeComponent();
        }

        public void RenderUI() {
            // Nothing is rendered unless Tag holds a JToken; in that case the drop-downs and texts
            // stay as they were.
            JToken variableJToken = Tag as JToken;
            if (variableJToken == null) {
                return;
            }

            // Each table is created once and emptied on every later render, so calling RenderUI
            // again does not add duplicate rows.
            if (DataTypeDataTable == null) {
                DataTypeDataTable = new DataTable();
                DataTypeDataTable.Columns.Add("Name");
                DataTypeDataTable.Columns.Add("Value");
            }
            if (DataTypeDataTable.Rows.Count > 0) {
                DataTypeDataTable.Rows.Clear();
            }

            if (IOTypeDataTable == null) {
                IOTypeDataTable = new DataTable();
                IOTypeDataTable.Columns.Add("Name");
                IOTypeDataTable.Columns.Add("Value");
            }
            if (IOTypeDataTable.Rows.Count > 0) {
                IOTypeDataTable.Rows.Clear();
            }

            // Both loaders only add rows, which is why the tables are cleared before they run.
            LoadDataTypeList();
            LoadIOTypeList();

            // The list shows the Name column, while SelectedValue reads and matches the Value
            // column.
            dataTypeCBB.DisplayMember = "Name";
            dataTypeCBB.ValueMember = "Value";
            dataTypeCBB.DataSource = DataTypeDataTable;
            // Setting index 0 on an empty list throws, so index 0 is only set when the list has rows.
            if (DataTypeDataTable.Rows.Count > 0) {
                dataTypeCBB.SelectedIndex = 0;
            }

            ioTypeCBB.DisplayMember = "Name";
            ioTypeCBB.ValueMember = "Value";
            ioTypeCBB.DataSource = IOTypeDataTable;
            if (IOTypeDataTable.Rows.Count > 0) {
                ioTypeCBB.SelectedIndex = 0;
            }

            ErrorText = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");
            NameNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameNULL}");
            NameRepeatText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameRepeat}");
            NameTooLongText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameIsTooLong}");
            DataTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.DataTypeNULL}");
            IOTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.IOTypeNULL}");

            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            bool opc = variableJToken.Value<bool>("OPC");
            string description = variableJToken.Value<string>("Description");

            // Setting SelectedValue selects the row whose Value equals the stored string: for data
            // types that is the type name itself, and for IO types it is the Value field the
            // server returned.
            nameTB.Text = name;
            dataTypeCBB.SelectedValue = dataType;
            ioTypeCBB.SelectedValue = ioType;
            opcCB.Checked = opc;
            descriptionRTB.Text = description;
        }

        /// <summary>
        /// Disposes both tables and drops the injected resources; a later RenderUI rebuilds the
        /// tables but needs the resources set again first.
        /// </summary>
        public void CloseUI() {
            if (DataTypeDataTable != null) {
                DataTypeDataTable.Dispose();
                DataTypeDataTable = null;
            }

            if (IOTypeDataTable != null) {
                IOTypeDataTable.Dispose();
                IOTypeDataTable = null;
            }

            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Returns null when Tag holds no JToken or when a check fails, and each failed check first
        /// shows its message. The checks run in this order: name empty after trimming, name over 30
        /// characters, name reported as repeated by the server, no data type, no IO type. For
        /// example, a 31-character name stops at the second check and the server is never asked.
        /// </summary>
        public JToken CheckVariable() {
            log.Debug("检查用户输入的数据是否正确...");
            JToken resultJToken = null;

            JToken variableJToken = Tag as JToken;
            if (variableJToken == null) {
                log.Debug("检查完成");
                return resultJToken;
            }

            string id = variableJToken.Value<string>("Id");
            // The name is trimmed, so "  Temp  " is checked and saved as "Temp"; the description
            // is kept exactly as typed.
            string name = nameTB.Text.Trim();
            // When a list is empty nothing is selected, so SelectedValue is null and the checks
            // further down catch it.
            string dataType = dataTypeCBB.SelectedValue as string;
            string ioType = ioTypeCBB.SelectedValue as string;
            bool opc = opcCB.Checked;
            string desc = descriptionRTB.Text;

            if (string.IsNullOrEmpty(name)) {
                ShowMessageBox(NameNULLText);
                log.Debug("检查完成");
                return resultJToken;
            }

            if (name.Length > 30) {
                // The name and the limit 30 are passed as format arguments 0 and 1 of the
                // translated text.
                string messageTip = string.Format(NameTooLongText, name, 30);
                ShowMessageBox(messageTip);
                log.Debug("检查完成");
                return resultJToken;
            }

            log.Debug("调用全局变量模块检查变量名称是否重复");
            // The variable's own Id is sent as DataId along with the new name for the server's
            // repeat check.
            JToken variableParam = new JObject();
            variableParam["Name"] = name;
            variableParam["DataId"] = id;

            bool repeat = false;
            // repeat is read right after Request() returns, so it counts only if the Success
            // callback has already run; on an error it stays false and the name passes this check.
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", variableParam).Success(delegate (object repeatObject) {
                log.Debug("全局变量模块成功检查变量名称是否重复");
                repeat = (bool)repeatObject;
            }).Error(delegate (Exception ex) {
                log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
            }).Request();
            if (repeat) {
                string messageTip = string.Format(NameRepeatText, name);
                ShowMessageBox(messageTip);
                log.Debug("检查完成");
                return resultJToken;
            }

            if (string.IsNullOrEmpty(dataType)) {
                ShowMessageBox(DataTypeNULLText);
                log.Debug("检查完成");
                return resultJToken;
            }

            if (string.IsNullOrEmpty(ioType)) {
                ShowMessageBox(IOTypeNULLText);
                log.Debug("检查完成");
                return resultJToken;
            }

            // Working on a deep copy leaves the Tag token unchanged, and fields not set below,
            // such as Id, carry over as they were.
            resultJToken = variableJToken.DeepClone();
            resultJToken["Name"] = name;
            resultJToken["DataType"] = dataType;
            resultJToken["IOType"] = ioType;
            resultJToken["OPC"] = opc;
            resultJToken["Description"] = desc;

            log.Debug("检查完成");
            return resultJToken;
        }

        /// <summary>
        /// Shows the error with the window returned by GUIStack.Peek() as its owner and ErrorText
        /// as the caption.
        /// </summary>
        private void ShowMessageBox(string param) {
            MessageBox.Show(GUIStack.Peek(), param,
                    ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Adds one row per entry of the server's list and uses the entry's Name for both columns;
        /// a null, non-array or empty reply leaves the table empty.
        /// </summary>
        private void LoadDataTypeList() {
            log.Debug("调用公共模块获取MQTT数据类型列表");
            JArray dataTypeJArray = null;
            // dataTypeJArray is read after Request() returns, and a reply that is not a JArray
            // becomes null through the as cast.
            ServerClient.CreateRequest("/TRSM/GetDataTypeList", null).Success(delegate (object dataTypeListObject) {
                log.Debug("公共模块成功获取MQTT数据类型列表");
                dataTypeJArray = dataTypeListObject as JArray;
            }).Error(delegate (Exception ex) {
                log.Error(ex, "公共模块未能成功获取MQTT数据类型列表");
            }).Request();

            if (dataTypeJArray == null) {
                return;
            }

            if (dataTypeJArray.Count < 1) {
                return;
            }

            foreach (JToken dataType in dataTypeJArray) {
                var dataTypeName = dataType.Value<string>("Name");
                var dataTypeRow = DataTypeDataTable.NewRow();
                dataTypeRow["Name"] = dataTypeName;
                dataTypeRow["Value"] = dataTypeName;
                DataTypeDataTable.Rows.Add(dataTypeRow);
            }
        }

        /// <summary>
        /// Unlike data types, each IO type keeps a separate Name for display and Value for storage,
        /// so an entry {Name: A, Value: B} shows A and saves B into IOType.
        /// </summary>
        private void LoadIOTypeList() {
            log.Debug("调用配置模块获取MQTT读写类型列表");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/GetIOTypeList", null).Success(delegate (object ioTypeListObject) {
                log.Debug("配置模块成功获取MQTT读写类型列表");
                ioTypeJArray = ioTypeListObject as JArray;
            }).Error(delegate (Exception ex) {
                log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");
            }).Request();

            if (ioTypeJArray == null) {
                return;
            }

            if (ioTypeJArray.Count < 1) {
                return;
            }

            foreach (JToken ioType in ioTypeJArray) {
                var ioTypeName = ioType.Value<string>("Name");
                var ioTypeValue = ioType.Value<string>("Value");
                var ioTypeRow = IOTypeDataTable.NewRow();
                ioTypeRow["Name"] = ioTypeName;
                ioTypeRow["Value"] = ioTypeValue;
                IOTypeDataTable.Rows.Add(ioTypeRow);
            }
        }

        /// <summary>
        /// Disposes the designer's component container only when called through Dispose(), then
        /// disposes the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels and editors and applies their layout and text from the control's
        /// resource file. Both combo boxes use DropDownList, so only listed values can be picked,
        /// and nameTB has its shortcuts turned off.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateDefaultMQTTVariablePageControl));
            nameLB = new Label();
            dataTypeLB = new Label();
            ioTypeLB = new Label();
            descriptionLB = new Label();
            nameTB = new VariableNameBox2();
            dataTypeCBB = new ComboBox();
            ioTypeCBB = new ComboBox();
            descriptionRTB = new RichTextBox();
            opcCB = new CheckBox();
            SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(nameLB, "nameLB");
            nameLB.Name = "nameLB";
            // 
            // dataTypeLB
            // 
            resources.ApplyResources(dataTypeLB, "dataTypeLB");
            dataTypeLB.Name = "dataTypeLB";
            // 
            // ioTypeLB
            // 
            resources.ApplyResources(ioTypeLB, "ioTypeLB");
            ioTypeLB.Name = "ioTypeLB";
            // 
            // descriptionLB
            // 
            resources.ApplyResources(descriptionLB, "descriptionLB");
            descriptionLB.Name = "descriptionLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(nameTB, "nameTB");
            nameTB.Name = "nameTB";
            nameTB.ShortcutsEnabled = false;
            // 
            // dataTypeCBB
            // 
            dataTypeCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            dataTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(dataTypeCBB, "dataTypeCBB");
            dataTypeCBB.Name = "dataTypeCBB";
            // 
            // ioTypeCBB
            // 
            ioTypeCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            ioTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(ioTypeCBB, "ioTypeCBB");
            ioTypeCBB.Name = "ioTypeCBB";
            // 
            // descriptionRTB
            // 
            resources.ApplyResources(descriptionRTB, "descriptionRTB");
            descriptionRTB.Name = "descriptionRTB";
            // 
            // opcCB
            // 
            resources.ApplyResources(opcCB, "opcCB");
            opcCB.Name = "opcCB";
            opcCB.UseVisualStyleBackColor = true;
            // 
            // UpdateDefaultMQTTVariablePageControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(opcCB);
            Controls.Add(descriptionRTB);
            Controls.Add(ioTypeCBB);
            Controls.Add(dataTypeCBB);
            Controls.Add(nameTB);
            Controls.Add(descriptionLB);
            Controls.Add(ioTypeLB);
            Controls.Add(dataTypeLB);
            Controls.Add(nameLB);
            Name = "UpdateDefaultMQTTVariablePageControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

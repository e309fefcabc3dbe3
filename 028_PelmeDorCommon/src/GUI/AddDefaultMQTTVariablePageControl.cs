/*
 * Collects and validates the input for a new MQTT variable under the tree node held in Tag.
 * RenderUI fills the data-type and IO-type combo boxes from two server requests and caches the
 * translated error texts. CheckVariable then reads the controls and asks the server whether the
 * name is taken. It returns a JObject for the new variable, or null after showing an error box.
 * CheckVariable needs RenderUI to have run first, and CloseUI disposes both tables and drops the
 * injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
	/// <summary>
	/// AddDefaultMQTTVariablePageControl
	/// </summary>
	//使用特性改为新的引用方式
	[AppUI(Name = "AddDefaultMQTTVariablePageControl", Type = typeof(AddDefaultMQTTVariablePageControl))]
	public partial class AddDefaultMQTTVariablePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
	{
		/// <summary>
		/// 定义日志处理对象
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 消息服务通信交互客户端,由HMI框架内部注入
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// 语言转换辅助对象,由HMI框架内部注入
		/// </summary>
		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		/// <summary>
		/// GUI栈(父窗体的引用)
		/// </summary>
		[AppResource("GUIStack")]
		public IGUIStack GUIStack;

		/// <summary>
		/// 数据类型数据列表
		/// </summary>
		private DataTable DataTypeDataTable;

		/// <summary>
		/// 读写类型数据列表
		/// </summary>
		private DataTable IOTypeDataTable;
		/// <summary>
		/// 错误文本
		/// </summary>
		private string ErrorText;

		/// <summary>
		/// 名称为空文本
		/// </summary>
		private string NameNULLText;

		/// <summary>
		/// 名称重复文本
		/// </summary>
		private string NameRepeatText;

		/// <summary>
		/// 名称过长文本
		/// </summary>
		private string NameTooLongText;

		/// <summary>
		/// 数据类型为空文本
		/// </summary>
		private string DataTypeNULLText;

		/// <summary>
		/// 读写类型为空文本
		/// </summary>
		private string IOTypeNULLText;

		/// <summary>
		/// 构造函数
		/// </summary>
		public AddDefaultMQTTVariablePageControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 渲染UI
		/// </summary>
		public void RenderUI()
		{
			#region Tag变量(参数)

			// Without a JToken in Tag nothing is loaded, the error texts stay unset and both combo
			// boxes stay empty.
			JToken ParameObject = Tag as JToken;
			if (null == ParameObject) return;

			#endregion

			#region 数据表

			// The tables are created once and reused, and clearing their rows on each render stops
			// a repeated RenderUI from listing entries twice. Columns.Add(name) makes string
			// columns, so SelectedValue can later be cast to String.
			if (null == DataTypeDataTable)
			{
				DataTypeDataTable = new DataTable();
				DataTypeDataTable.Columns.Add("Name");
				DataTypeDataTable.Columns.Add("Value");
			}
			if (DataTypeDataTable.Rows.Count > 0)
				DataTypeDataTable.Rows.Clear();

			if (null == IOTypeDataTable)
			{
				IOTypeDataTable = new DataTable();
				IOTypeDataTable.Columns.Add("Name");
				IOTypeDataTable.Columns.Add("Value");
			}
			if (IOTypeDataTable.Rows.Count > 0)
				IOTypeDataTable.Rows.Clear();

			#endregion

			#region 文本框/选择框

			LoadDataTypeList();

			LoadIOTypeList();

			dataTypeCBB.DisplayMember = "Name";
			dataTypeCBB.ValueMember = "Value";
			dataTypeCBB.DataSource = DataTypeDataTable;
			// Index 0 is picked only when the load produced rows.
			if (dataTypeCBB.Items.Count > 0)
				dataTypeCBB.SelectedIndex = 0;

			ioTypeCBB.DisplayMember = "Name";
			ioTypeCBB.ValueMember = "Value";
			ioTypeCBB.DataSource = IOTypeDataTable;
			if (ioTypeCBB.Items.Count > 0)
				ioTypeCBB.SelectedIndex = 0;

			#endregion

			#region 成员变量

			// These texts are cached for CheckVariable and ShowMessageBox. NameTooLongText is
			// formatted with the name and 30, and NameRepeatText with the name.
			ErrorText = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");
			NameNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameNULL}");
			NameRepeatText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameRepeat}");
			NameTooLongText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameIsTooLong}");
			DataTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.DataTypeNULL}");
			IOTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.IOTypeNULL}");

			#endregion
		}

		/// <summary>
		/// 关闭UI
		/// </summary>
		public void CloseUI()
		{
			// Nulling the disposed tables lets a later RenderUI build fresh ones through its null
			// checks.
			if (null != DataTypeDataTable)
			{
				DataTypeDataTable.Dispose();
				DataTypeDataTable = null;
			}

			if (null != IOTypeDataTable)
			{
				IOTypeDataTable.Dispose();
				IOTypeDataTable = null;
			}

			//应用引用置NULL
			ServerClient = null;

			LanguageHelper = null;

			GUIStack = null;
		}


		/// <summary>
		/// 检查变量
		/// </summary>
		public JToken CheckVariable()
		{
			log.Debug("检查用户输入的数据是否正确...");
			// ReturnObject stays null on every rejection, so a null result means the input failed
			// a check or Tag was missing.
			JToken ReturnObject = null;

			//父节点ID
			var variableObject = Tag as JToken;
			if (null == variableObject)
			{
				log.Debug("检查完成");
				return ReturnObject;
			}

			// The node in Tag is the parent, and its Id becomes ParentId.
			var parentId = variableObject.Value<String>("Id");

			var name = nameTB.Text.Trim();
			if (String.IsNullOrEmpty(name))
			{
				ShowMessageBox(NameNULLText);
				log.Debug("检查完成");
				return ReturnObject;
			}

			// Length counts the characters of the trimmed name: 30 passes and 31 is rejected.
			if (name.Length > 30)
			{
				//该节点点位名称不能超过30个字节
				string nameTooLongMessage = String.Format(NameTooLongText, name, 30);
				ShowMessageBox(nameTooLongMessage);
				log.Debug("检查完成");
				return ReturnObject;
			}

			var dataType = dataTypeCBB.SelectedValue as String;

			var ioType = ioTypeCBB.SelectedValue as String;

			var opc = opcCB.Checked;

			var description = descriptionRTB.Text;

			log.Debug("调用全局变量模块检查变量名称是否重复");
			var repeatObject = new JObject();
			repeatObject["Name"] = name;
			bool repeat = false;
			// repeat is read once Request() returns, and it is true only if the Success callback
			// set it from the server's boolean reply. If the Error callback runs instead, it stays
			// false and the name passes this check.
			ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatObject).Success(repeatResult =>
			{
				log.Debug("全局变量模块成功检查变量名称是否重复");
				repeat = (bool)repeatResult;

			}).Error(ex =>
			{
				log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");

			}).Request();

			if (repeat)
			{
				string nameRepeatMessage = String.Format(NameRepeatText, name);
				ShowMessageBox(nameRepeatMessage);
				log.Debug("检查完成");
				return ReturnObject;
			}

			//判断数据类型是否为空
			if (String.IsNullOrEmpty(dataType))
			{
				ShowMessageBox(DataTypeNULLText);
				log.Debug("检查完成");
				return ReturnObject;
			}

			//判断读写类型是否为空
			if (String.IsNullOrEmpty(ioType))
			{
				ShowMessageBox(IOTypeNULLText);
				log.Debug("检查完成");
				return ReturnObject;
			}

			// Only input that passed every check gets here. OPC is the checkbox state and
			// Description is the untrimmed text.
			ReturnObject = new JObject();
			ReturnObject["ParentId"] = parentId;
			ReturnObject["Name"] = name;
			ReturnObject["DataType"] = dataType;
			ReturnObject["IOType"] = ioType;
			ReturnObject["OPC"] = opc;
			ReturnObject["Description"] = description;

			log.Debug("检查完成");
			return ReturnObject;
		}

		/// <summary>
		/// 弹出错误对话框
		/// </summary>
		/// <param name="param">文本字符串</param>
		private void ShowMessageBox(string param)
		{
			// The owner comes from GUIStack.Peek() and the title from ErrorText, so this needs the
			// injected GUIStack and a prior RenderUI.
			MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 加载数据类型数据列表
		/// </summary>
		private void LoadDataTypeList()
		{
			log.Debug("调用公共模块获取MQTT数据类型列表");
			JArray dataTypeJArray = null;
			// dataTypeJArray is set only when the Success callback runs with a JArray. Otherwise
			// the table stays empty and CheckVariable later reports DataTypeNULLText.
			ServerClient.CreateRequest("/TRSM/GetDataTypeList").Success(dataTypeListObject =>
			{
				log.Debug("公共模块成功获取MQTT数据类型列表");
				dataTypeJArray = dataTypeListObject as JArray;
			}
			).Error(ex =>
			{
				log.Error(ex, "公共模块未能成功获取MQTT数据类型列表");
			}
			).Request();

			if (null == dataTypeJArray) return;
			if (dataTypeJArray.Count < 1) return;

			// Each data type's Name fills both columns, so the selected value is the type name
			// itself.
			foreach (JToken dataTypeObject in dataTypeJArray)
			{
				var name = dataTypeObject.Value<String>("Name");
				var item = DataTypeDataTable.NewRow();
				item["Name"] = name;
				item["Value"] = name;
				DataTypeDataTable.Rows.Add(item);
			}
		}

		/// <summary>
		/// 加载读写类型数据列表
		/// </summary>
		private void LoadIOTypeList()
		{
			log.Debug("调用配置模块获取MQTT读写类型列表");
			JArray ioTypeJArray = null;
			ServerClient.CreateRequest("/Config/MQTT/GetIOTypeList").Success(ioTypeListObject =>
			{
				log.Debug("配置模块成功获取MQTT读写类型列表");
				ioTypeJArray = ioTypeListObject as JArray;

			}).Error(ex =>
			{
				log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");

			}).Request();

			if (null == ioTypeJArray) return;
			if (ioTypeJArray.Count < 1) return;

			foreach (JToken iotypeobject in ioTypeJArray)
			{
				// IO types carry separate Name and Value fields: the list shows Name and
				// CheckVariable returns Value.
				var name = iotypeobject.Value<String>("Name");
				var value = iotypeobject.Value<String>("Value");
				var item = IOTypeDataTable.NewRow();
				item["Name"] = name;
				item["Value"] = value;
				IOTypeDataTable.Rows.Add(item);
			}
		}
	}
}

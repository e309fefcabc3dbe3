/*
 * Lets the user change the QoS of the topic node held in Tag. RenderUI caches the translated error
 * texts, fills QoSDataTable from the server's QoS list and selects the topic's current QoS.
 * CheckTopic then returns a JObject with TopicId and the chosen QoS, or null after showing an
 * error box. RenderUI must run before CheckTopic, which uses its texts.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
	/// <summary>
	/// UpdateDefaultMQTTPUBTopicPageControl
	/// </summary>
	//使用特性改为新的引用方式
	[AppUI(Name = "UpdateDefaultMQTTPUBTopicPageControl", Type = typeof(UpdateDefaultMQTTPUBTopicPageControl))]
	public partial class UpdateDefaultMQTTPUBTopicPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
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
		/// 服务质量编号及描述数据列表
		/// </summary>
		private DataTable QoSDataTable;

		/// <summary>
		/// 错误文本
		/// </summary>
		private string ErrorText;

		/// <summary>
		/// 字符串为NULL文本
		/// </summary>
		private string QoSNULLText;

		/// <summary>
		/// 构造函数
		/// </summary>
		public UpdateDefaultMQTTPUBTopicPageControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 渲染UI
		/// </summary>
		public void RenderUI()
		{
			#region Tag变量(参数)

			// Without a JToken in Tag nothing is loaded and the error texts stay unset.
			JToken ParameObject = Tag as JToken;
			if (null == ParameObject) return;

			#endregion

			#region 成员变量

			ErrorText = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");

			QoSNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Topic.QoSNULL}");
			// The table is kept across renders and its rows are cleared, so repeated RenderUI
			// calls do not duplicate entries.
			if (null == QoSDataTable)
			{
				QoSDataTable = new DataTable();
				QoSDataTable.Columns.Add("Name");
				QoSDataTable.Columns.Add("Value");
			}
			if (QoSDataTable.Rows.Count > 0)
				QoSDataTable.Rows.Clear();

			#endregion

			#region 文本框/选择框

			LoadQoSList();

			qosCBB.DisplayMember = "Name";
			qosCBB.ValueMember = "Value";
			qosCBB.DataSource = QoSDataTable;

			#endregion

			// The topic's QoS string is matched against the Value column, which Columns.Add made
			// string-typed. If no row matches, the combo box has no selection and CheckTopic
			// reports QoSNULLText.
			var qos = ParameObject.Value<String>("QoS");
			//选中配置
			qosCBB.SelectedValue = qos;
		}

		/// <summary>
		/// 关闭UI
		/// </summary>
		public void CloseUI()
		{
			//应用引用置NULL
			ServerClient = null;
			LanguageHelper = null;
			GUIStack = null;
		}

		/// <summary>
		/// 检查Topic
		/// </summary>
		public JToken CheckTopic()
		{
			log.Debug("检查用户输入是否正确...");
			JToken ReturnObject = null;

			JToken Treeobj = Tag as JToken;
			if (null == Treeobj)
			{
				log.Debug("检查完成");
				return ReturnObject;
			}

			string topicId = Treeobj.Value<String>("Id");
			// SelectedValue is null when nothing is selected, so an empty list or an unmatched QoS
			// stops here.
			string qos = qosCBB.SelectedValue as String;

			if (String.IsNullOrEmpty(qos))
			{
				MessageBox.Show(GUIStack.Peek(), QoSNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
				log.Debug("检查完成");
				return ReturnObject;
			}

			// The result pairs the node's Id, as TopicId, with the Value of the chosen row.
			ReturnObject = new JObject();
			ReturnObject["TopicId"] = topicId;
			ReturnObject["QoS"] = qos;

			log.Debug("检查完成");
			return ReturnObject;
		}

		/// <summary>
		/// 加载服务质量编号及描述数据列表
		/// </summary>
		private void LoadQoSList()
		{
			log.Debug("调用配置模块获取MQTT服务质量列表");
			JArray QoSJArray = null;
			// QoSJArray is set only by the Success callback and only when the result is a JArray.
			// Otherwise the table stays empty.
			ServerClient.CreateRequest("/Config/MQTT/GetAllQosList").Success(qosListObject =>
			{
				log.Debug("配置模块成功获取MQTT服务质量列表");
				QoSJArray = qosListObject as JArray;

			}).Error(ex =>
			{
				log.Error(ex, "配置模块未能成功获取MQTT服务质量列表");

			}).Request();

			if (null == QoSJArray) return;
			if (QoSJArray.Count < 1) return;

			foreach (JToken qosobject in QoSJArray)
			{
				// Name is what the list shows, and Value is what CheckTopic returns.
				var name = qosobject.Value<String>("Name");
				var value = qosobject.Value<String>("Value");
				var item = QoSDataTable.NewRow();
				item["Name"] = name;
				item["Value"] = value;
				QoSDataTable.Rows.Add(item);
			}
		}
	}
}

/*
 * Builds the tree for a default MQTT connection and its publish topics. The connection node owns
 * one hub child. On each render it closes and clears the old topic nodes, requests the topic list
 * for its Id, and adds one topic node per entry, taken from the app session and rendered from that
 * JSON entry. A topic node is labelled from its OrderNumber. A click shows its variable list in
 * the explorer; a double click or context-menu item opens modal dialogs. Server results are
 * captured in Success callbacks and read right after Request() returns, with null treated as no
 * result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
	/// <summary>
	/// The registered name matches the bean name LoadPUBTopicList asks the session for, so each
	/// list entry gets an instance of this class.
	/// </summary>
	[AppUI(Name = "DefaultMQTTPUBTopicTreeNode", Type = typeof(DefaultMQTTPUBTopicTreeNode))]
	public class DefaultMQTTPUBTopicTreeNode : PelmeDor.TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
	{
		[AppResource]
		public IAppSession AppSession;

		[AppResource]
		public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		[AppResource("DefaultMQTTVariableListBrowsePageControl")]
		public DefaultMQTTVariableListBrowsePageControl PageControl;

		/// <summary>
		/// Set while a context-menu action runs, so a second menu click during an open dialog is
		/// ignored instead of opening another one.
		/// </summary>
		protected bool ShieldEvent;
		public void RenderUI()
		{
			// Tag holds the JSON entry set by LoadPUBTopicList or refreshed by ShowEditTopic; for
			// example OrderNumber "3" gives the label "TOPIC3". A non-JToken Tag leaves the label
			// unchanged.
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				string getValue = jToken.Value<string>("OrderNumber");
				string textVS = "TOPIC" + getValue;
				Text = textVS;
			}
		}

		/// <summary>
		/// DefaultMQTTTreeNode calls this on every topic node before clearing the hub, so each node
		/// releases its page control and injected references.
		/// </summary>
		public void CloseUI()
		{
			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}
			AppSession = null;
			GUIStack = null;
			ServerClient = null;
		}
		public override void OnClick()
		{
			ShowBrowseVariableList();
		}
		public override void OnDoubleClick()
		{
			ShowEditTopic();
		}
		public DefaultMQTTPUBTopicTreeNode()
		{
			// The first menu item opens the topic editor and the second the variable-list dialog,
			// whatever the local variable names say.
			string editTopicText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Default.GUI.Topic.Button.Edit}");
			string editVariableText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Default.GUI.Topic.Button.Variables}");

			Name = "DefaultPUBTopicNode";
			Text = "Defualt Producer Topic";
			IsFolder = false;
			ExpandImageKey = "Topic";
			CollapseImageKey = "Topic";
			base.ImageKey = "Topic";
			base.SelectedImageKey = "Topic";

			ContextMenuStrip = new ContextMenuStrip();

			ToolStripMenuItem editVariableButton = new ToolStripMenuItem();
			editVariableButton.Text = editTopicText;
			editVariableButton.Click += EditTopicButton_Click;

			ToolStripMenuItem variableListButton = new ToolStripMenuItem();
			variableListButton.Text = editVariableText;
			variableListButton.Click += VariableListButton_Click;

			ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editVariableButton, variableListButton });
		}

		/// <summary>
		/// Sends param, the topic Id, to the GetTopic route; a failed request or a result that is
		/// not a JToken yields null.
		/// </summary>
		private Newtonsoft.Json.Linq.JToken GetTopic(string param)
		{
			log.Debug("调用数据库模块获取默认的MQTT发布主题");
			Newtonsoft.Json.Linq.JToken topicJToken = null;
			ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopic", param).Success(delegate (object topicObject)
			{
				log.Debug("数据库模块成功获取默认的MQTT发布主题");
				topicJToken = topicObject as Newtonsoft.Json.Linq.JToken;
			}).Error(delegate (Exception ex)
			{
				log.Error(ex, "数据库模块未能成功获取默认的MQTT发布主题");
			})
			.Request();
			if (topicJToken == null)
			{
				log.Debug("无法获取默认的MQTT发布主题");
			}
			return topicJToken;
		}

		private void ShowEditTopic()
		{
			log.Debug("显示编辑默认MQTT发布主题控件...");
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				string getId = jToken.Value<string>("Id");
				// ShowDialog blocks until the editor closes, owned by the form on top of GUIStack.
				// The topic is then refetched so the label shows the saved values; if the refetch
				// fails the old Tag stays.
				UpdateDefaultMQTTPUBTopicPageForm updateForm = AppSession.GetAppBean("UpdateDefaultMQTTPUBTopicPageForm").GetValue<UpdateDefaultMQTTPUBTopicPageForm>();
				updateForm.Tag = jToken;
				updateForm.ShowDialog(GUIStack.Peek());
				Newtonsoft.Json.Linq.JToken resultJToken = GetTopic(getId);
				if (resultJToken != null)
				{
					Tag = resultJToken;
					RenderUI();
				}
			}
			log.Debug("显示完成");
		}

		private void ShowEditVarialeList()
		{
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				DefaultMQTTVariableListBrowsePageForm ListPageForm = AppSession.GetAppBean("DefaultMQTTVariableListBrowsePageForm").GetValue<DefaultMQTTVariableListBrowsePageForm>();
				ListPageForm.Tag = jToken;
				ListPageForm.ShowDialog(GUIStack.Peek());
				// Re-renders the shared browse control after the dialog closes so it reflects any
				// changes made there.
				PageControl.RenderUI();
			}
		}

		private void ShowBrowseVariableList()
		{
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				// The same injected PageControl is reused for every click, so it is retagged and
				// re-rendered before the explorer shows it.
				PageControl.Tag = jToken;
				PageControl.RenderUI();
				PelmeDor.BaseTRExplorer TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<PelmeDor.BaseTRExplorer>();
				TRExplorer.ShowControl(PageControl);
			}
		}

		private void VariableListButton_Click(object sender, EventArgs e)
		{
			// The flag is cleared only after the modal dialog returns, since ShowDialog blocks
			// this handler until then.
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				ShowEditVarialeList();
				ShieldEvent = false;
			}
		}
		private void EditTopicButton_Click(object sender, EventArgs e)
		{
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				ShowEditTopic();
				ShieldEvent = false;
			}
		}

		private static Logger log = LogManager.GetCurrentClassLogger();
	}

	/// <summary>
	/// Connection-level node; its Tag is the connection's JSON, whose Id keys the publish-topic
	/// request.
	/// </summary>
	public abstract class DefaultMQTTTreeNode : MQTTTreeNode
	{
		[AppResource]
		public IAppSession AppSession;

		[AppResource("DefaultMQTTTopicListPageControl")]
		public DefaultMQTTTopicListPageControl PageControl;

		/// <summary>
		/// Single child that groups publish topic nodes; only topic nodes are ever added beneath
		/// it.
		/// </summary>
		private TreeNode PUBTopicHubTreeNode;

		private string MQTTId;
		public override void RenderUI()
		{

			base.RenderUI();
			// Old topic nodes are closed before Clear so their page controls and references are
			// released, then the list is reloaded, keeping exactly one node per current topic.
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				MQTTId = jToken.Value<string>("Id");

				foreach (TreeNode PUBTopicTreeNode in PUBTopicHubTreeNode.Nodes)
				{
					if (PUBTopicTreeNode is DefaultMQTTPUBTopicTreeNode)
					{
						((DefaultMQTTPUBTopicTreeNode)PUBTopicTreeNode).CloseUI();
					}
				}
				PUBTopicHubTreeNode.Nodes.Clear();

				LoadPUBTopicList();
			}
		}

		/// <summary>
		/// Closes the base first, then every topic node and the page control, and finally drops all
		/// child nodes including the hub.
		/// </summary>
		public override void CloseUI()
		{
			base.CloseUI();
			foreach (TreeNode PUBTopicTreeNode in PUBTopicHubTreeNode.Nodes)
			{
				if (PUBTopicTreeNode is DefaultMQTTPUBTopicTreeNode)
				{
					((DefaultMQTTPUBTopicTreeNode)PUBTopicTreeNode).CloseUI();
				}
			}
			PUBTopicHubTreeNode.Nodes.Clear();
			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}
			AppSession = null;
			Nodes.Clear();
		}

		public override void OnClick()
		{
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				this.PageControl.Tag = jToken;
				this.PageControl.RenderUI();
				PelmeDor.BaseTRExplorer TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<PelmeDor.BaseTRExplorer>();
				TRExplorer.ShowControl(PageControl);
			}
		}
		public DefaultMQTTTreeNode()
		{
			string publishTopicsTreeNodeText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Default.GUI.Node.PublishTopics}");
			string SubscriptionTopicsTreeNodeText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Default.GUI.Node.SubscriptionTopics}");

			Name = "DefaultMQTTNode";
			Text = "Default MQTT";


			PUBTopicHubTreeNode = new TreeNode();
			PUBTopicHubTreeNode.Name = "PUBTopicHubNode";
			PUBTopicHubTreeNode.Text = publishTopicsTreeNodeText ;
			PUBTopicHubTreeNode.ImageKey = "Topic";
			PUBTopicHubTreeNode.SelectedImageKey = "Topic";

			Nodes.AddRange(new TreeNode[] { PUBTopicHubTreeNode });
		}


		/// <summary>
		/// A null or empty array leaves the hub with no children; otherwise each entry gets its own
		/// session bean, tagged and rendered before it is added.
		/// </summary>
		private void LoadPUBTopicList()
		{
			log.Debug("调用数据库模块获取默认MQTT发布主题列表");
			Newtonsoft.Json.Linq.JArray pubTopicJArray = null;
			ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopicList", MQTTId).Success(delegate (object pubTopicListObject)
			{
				log.Debug("数据库模块成功获取默认MQTT发布主题列表");
				pubTopicJArray = pubTopicListObject as Newtonsoft.Json.Linq.JArray;
			}).Error(delegate (Exception ex)
			{
				log.Error(ex, "数据库模块未能成功获取默认MQTT发布主题列表");
			})
			.Request();
			if (pubTopicJArray != null)
			{
				if (pubTopicJArray.Count < 1)
				{
					return;
				}
				foreach (Newtonsoft.Json.Linq.JToken jToken in pubTopicJArray)
				{
					DefaultMQTTPUBTopicTreeNode pubTopicTreeNode = AppSession.GetAppBean("DefaultMQTTPUBTopicTreeNode").GetValue<DefaultMQTTPUBTopicTreeNode>();
					pubTopicTreeNode.Tag = jToken;
					pubTopicTreeNode.RenderUI();
					PUBTopicHubTreeNode.Nodes.Add(pubTopicTreeNode);
				}
			}
		}
		private void LoadSUBTopicList()
		{

		}

		private static Logger log = LogManager.GetCurrentClassLogger();
	}
}

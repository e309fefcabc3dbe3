/*
 * Shows one fixed PROFINET module as a tree node whose children are its sub-modules. RenderUI
 * reads the module JSON from Tag, sets the node text, adds an "Add" context-menu item and calls
 * RefreshSubModuleList. RefreshSubModuleList asks the server for the module's sub-module hub by
 * module Id, then for that hub's sub-module list, and builds one child node per entry. A single
 * click shows the injected list page in the explorer, while a double click or the menu item opens
 * the add dialog repeatedly and rebuilds the children after each pass. The ShieldEvent flag keeps
 * these handlers from running while rendering or another handler is under way.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using App = Mimevan.Tools.App;
using CSS = Mimevan.Tools.CSS;

namespace PelmeDor.Common.GUI
{
	[AppUI(Name = "ProfiNetFixedModule2TreeNode", Type = typeof(ProfiNetFixedModule2TreeNode))]
	public class ProfiNetFixedModule2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetSubModuleHubTreeNode
	{
		/// <summary> 应用会话 </summary>
		[App.Local.AppResource]
		public App.Local.IAppSession AppSession;
		/// <summary> 事件服务器客户端 </summary>
		[App.Local.AppResource]
		public CSS.Local.IEventServerClient ServerClient;
		/// <summary> 语言助手 </summary>
		[App.Local.AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;
		/// <summary> GUI堆栈 </summary>
		[App.Local.AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack = null;
		/// <summary> 页面控件 </summary>
		[App.Local.AppResource("ProfiNetSubModuleList2BrowsePageControl")]
		public ProfiNetSubModuleList2BrowsePageControl PageControl;
		/// <summary> 日志 </summary>
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
		/// <summary> 屏蔽事件 </summary>
		private bool ShieldEvent = false;


		/// <summary> 渲染 </summary>
		public void RenderUI()
		{
			// Set for the whole render so that browse or add handlers fired meanwhile return at
			// once instead of acting on a half-built node.
			ShieldEvent = true;

			if (Tag is JToken ModuleJToken)
			{
				// 显示子模块集线器的文字
				string parentName = ModuleJToken.Value<string>("GSDName");
				string positionName = ModuleJToken.Value<string>("PositionName");
				string positionName2 = positionName;
				// Position names shorter than two characters are left-padded with zeros: "3"
				// becomes "03", while "12" or "123" pass through unchanged.
				if (positionName.Length < 2)
				{
					positionName2 = positionName.PadLeft(2, '0');
				}
				System.Text.StringBuilder subModuleHubSB = new System.Text.StringBuilder(parentName);
				subModuleHubSB.Append("_");
				subModuleHubSB.Append(positionName2);
				// The text is GSDName, an underscore, then the padded position; for example,
				// GSDName "DEV" with PositionName "3" gives "DEV_03".
				Text = subModuleHubSB.ToString();

				// 菜单动词
				string addMenuStr = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Add}");

				// 菜单项
				ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
				System.Windows.Forms.ToolStripMenuItem addTSMI = new System.Windows.Forms.ToolStripMenuItem();
				addTSMI.Text = addMenuStr;
				// The menu item and a double click both end in AddSubModule.
				addTSMI.Click += AddButton_Click;
				ContextMenuStrip.Items.Add(addTSMI);

				// 渲染子模块列表
				RefreshSubModuleList();
			}

			// Cleared even when Tag isn't a JToken; in that case the node keeps the constructor's
			// placeholder text and gets no context menu.
			ShieldEvent = false;
		}


		/// <summary> 释放 </summary>
		public void CloseUI()
		{
			if (Nodes != null)
			{
				if (Nodes.Count > 0)
				{
					foreach (TreeNode node in Nodes)
					{
						if (node is IAppUI)
						{
							IAppUI appuiNode = node as IAppUI;
							if (appuiNode != null)
							{
								// Each child is closed before Nodes.Clear so it releases its own
								// page controls and injected resources; clearing alone would only
								// detach it.
								appuiNode.CloseUI();
							}
						}
					}
					Nodes.Clear();
				}
			}

			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}

			// Once the injected fields are null, the node can no longer render or handle clicks,
			// so CloseUI must be the last call made on it.
			LanguageHelper = null;
			GUIStack = null;
			ServerClient = null;
			AppSession = null;
		}


		/// <summary> 单击 </summary>
		public override void OnClick()
		{
			BrowseSubModuleList();
		}


		/// <summary> 双击 </summary>
		public override void OnDoubleClick()
		{
			AddSubModule();
		}


		/// <summary> 刷新子模块列表 </summary>
		public void RefreshSubModuleList()
		{
			// Existing children are closed and removed first, so each refresh rebuilds the list
			// from the server rather than appending to it.
			if (Nodes != null)
			{
				if (Nodes.Count > 0)
				{
					foreach (TreeNode node in Nodes)
					{
						if (node is IAppUI)
						{
							IAppUI appuiNode = node as IAppUI;
							if (appuiNode != null)
							{
								appuiNode.CloseUI();
							}
						}
					}
					Nodes.Clear();
				}
			}

			JToken ModuleJToken = Tag as JToken;
			if (ModuleJToken == null) { return; }

			// 获取父DeviceId
			string parentId = ModuleJToken.Value<string>("Id");

			// 调用数据库模块获取子模块集线器
			log.Debug("调用数据库模块获取PROFIENT子模块集线器");
			// The lookup takes two requests in sequence: the module's Id yields its sub-module
			// hub, and the list request then takes the hub's Id.
			JToken subModuleHubJToken = null;
			ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", parentId)
				.Success(subModuleHubObject =>
				{
					log.Debug("数据库模块成功获取PROFIENT子模块集线器");
					subModuleHubJToken = subModuleHubObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
				})
				.Request();
			// The value is whatever the Success callback stored before Request() returned; on
			// error or a non-token reply it stays null and the node is left with no children.
			if (subModuleHubJToken == null) { return; }
			string hubId = subModuleHubJToken.Value<string>("Id");

			// 调用业务模块获取子模块列表
			log.Debug("调用业务模块获取PROFINET子模块列表");
			JArray subModuleJArray = null;
			ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", hubId)
				.Success(subModuleListObject =>
				{
					log.Debug("业务模块成功获取PROFINET子模块列表");
					subModuleJArray = subModuleListObject as JArray;
				})
				.Error(ex =>
				{
					log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");
				})
				.Request();
			if (subModuleJArray == null) { return; }
			// An empty list also returns early, so Expand isn't called.
			if (subModuleJArray.Count < 1) { return; }

			// 显示子模块节点
			foreach (JToken subModuleJToken in subModuleJArray)
			{
				// IsVirtual is checked before IsFixed, so an entry with both flags true becomes a
				// virtual sub-module node, and an entry with neither flag becomes a used
				// sub-module node.
				bool isVirtual = subModuleJToken.Value<bool>("IsVirtual");
				bool isFixed = subModuleJToken.Value<bool>("IsFixed");

				if (isVirtual)
				{
					// Each child comes from the session's bean factory and gets its JSON entry as
					// Tag. It is rendered before being attached.
					ProfiNetVirtualSubModule2TreeNode subModuleTN = AppSession.GetAppBean("ProfiNetVirtualSubModule2TreeNode").GetValue<ProfiNetVirtualSubModule2TreeNode>();
					subModuleTN.Tag = subModuleJToken;
					subModuleTN.RenderUI();
					Nodes.Add(subModuleTN);
				}
				else if (isFixed)
				{
					ProfiNetFixedSubModule2TreeNode subModuleTN = AppSession.GetAppBean("ProfiNetFixedSubModule2TreeNode").GetValue<ProfiNetFixedSubModule2TreeNode>();
					subModuleTN.Tag = subModuleJToken;
					subModuleTN.RenderUI();
					Nodes.Add(subModuleTN);
				}
				else
				{
					ProfiNetUsedSubModule2TreeNode subModuleTN = AppSession.GetAppBean("ProfiNetUsedSubModule2TreeNode").GetValue<ProfiNetUsedSubModule2TreeNode>();
					subModuleTN.Tag = subModuleJToken;
					subModuleTN.RenderUI();
					Nodes.Add(subModuleTN);
				}
			}

			// 展开节点
			Expand();
		}


		/// <summary> 初始化新实例 </summary>
		public ProfiNetFixedModule2TreeNode()
		{
			// These are placeholders until RenderUI replaces Text. All four image keys name the
			// same image, so expanding or selecting the node doesn't change its icon.
			IsFolder = false;
			ExpandImageKey = "ProfiNetModule";
			CollapseImageKey = "ProfiNetModule";
			ImageKey = "ProfiNetModule";
			SelectedImageKey = "ProfiNetModule";
			Name = "ProfiNetFixedModuleTreeNode";
			Text = "ProfiNet Module";
		}


		/// <summary> 浏览子模块列表 </summary>
		private void BrowseSubModuleList()
		{
			if (ShieldEvent) { return; }
			ShieldEvent = true;

			JToken ModuleJToken = Tag as JToken;
			if (ModuleJToken != null)
			{
				// The single injected page control is reused: each click re-renders it with this
				// module's data and hands it to the explorer to display.
				PageControl.Tag = ModuleJToken;
				PageControl.RenderUI();
				PageControl.Dock = DockStyle.Fill;
				BaseTRExplorer _TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
				_TRExplorer.ShowControl(PageControl);
			}

			ShieldEvent = false;
		}


		/// <summary> 添加子模块 </summary>
		private void AddSubModule()
		{
			if (ShieldEvent) { return; }
			// The flag stays set through the whole dialog loop below and is cleared only at the
			// end.
			ShieldEvent = true;

			// 获取模块
			JToken ModuleJToken = Tag as JToken;
			if (ModuleJToken != null)
			{
				string moduleId = ModuleJToken.Value<string>("Id");

				// 调用数据库模块获取子模块集线器
				log.Debug("调用数据库模块获取PROFIENT子模块集线器");
				JToken subModuleHubJToken = null;
				ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)
					.Success(subModuleHubObject =>
					{
						log.Debug("数据库模块成功获取PROFIENT子模块集线器");
						subModuleHubJToken = subModuleHubObject as JToken;
					})
					.Error(ex =>
					{
						log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
					})
					.Request();

				// If no hub is found, the add dialog is never shown.
				if (subModuleHubJToken != null)
				{
					// 显示表单
					Control parentControl = GUIStack.Peek();

					DialogResult result = DialogResult.Yes;
					// The add form is rendered once with the hub token and reused for every pass
					// of the loop.
					ProfiNetSubModuleAddPageForm SubModuleAddPageForm = AppSession.GetAppBean("ProfiNetSubModuleAddPageForm").GetValue<ProfiNetSubModuleAddPageForm>();
					SubModuleAddPageForm.Tag = subModuleHubJToken;
					SubModuleAddPageForm.RenderUI();

					// 循环显示对话框，直到不再继续添加
					do
					{
						// A Yes result means the user wants to add another sub-module, so the
						// dialog reopens; any other result ends the loop after one last refresh.
						result = SubModuleAddPageForm.ShowDialog(parentControl);
						// 刷新模块列表
						TreeView _TreeView = TreeView;
						// BeginUpdate and EndUpdate suspend repainting while RefreshSubModuleList
						// closes and rebuilds the children; the null check covers a node that is
						// not attached to a tree.
						if (_TreeView != null) { _TreeView.BeginUpdate(); }
						RefreshSubModuleList();
						if (_TreeView != null) { _TreeView.EndUpdate(); }
					}
					while (result == DialogResult.Yes);

					SubModuleAddPageForm.CloseUI();
					SubModuleAddPageForm.Dispose();
				}
			}

			ShieldEvent = false;
		}


		/// <summary> 事件-添加按钮被点击 </summary>
		private void AddButton_Click(object sender, EventArgs e)
		{
			AddSubModule();
		}
	}
}

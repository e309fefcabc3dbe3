/*
 * Shows the PROFINET module hub as a tree node with one child per module. RenderUI takes the hub
 * JSON from Tag, sets the translated hub name and an "Add" context-menu item, requests the hub's
 * module list from the server, and attaches a fixed-module or used-module node for each entry.
 * RefreshModuleList repeats the same request after closing and removing the current children. A
 * single click shows the injected module list page in the explorer, while a double click or the
 * menu item opens the module add dialog in a loop and refreshes the children after each pass.
 * ShieldEvent keeps the browse and add handlers from overlapping.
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
	[AppUI(Name = "ProfiNetModuleHub2TreeNode", Type = typeof(ProfiNetModuleHub2TreeNode))]
	public class ProfiNetModuleHub2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetModuleHubTreeNode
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
		[App.Local.AppResource("ProfiNetModuleListBrowsePageControl")]
		public ProfiNetModuleListBrowsePageControl PageControl;
		/// <summary> 日志 </summary>
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
		/// <summary> 屏蔽事件 </summary>
		private bool ShieldEvent = false;


		/// <summary> 渲染 </summary>
		public void RenderUI()
		{
			// 获取集线器Id
			JToken hubJToken = Tag as JToken;
			// Without a hub token, the node keeps the constructor's placeholder text and gets no
			// menu or children.
			if (hubJToken == null) { return; }
			string hubId = hubJToken.Value<string>("Id");

			// 显示模块集线器的文字
			string hubStr = LanguageHelper.Translate("${ProfiNet.GUI.Module.Hub.Name}");
			string addMenuStr = LanguageHelper.Translate("${ProfiNet.GUI.Module.Button.Add}");
			Text = hubStr;
			// 菜单项
			ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
			System.Windows.Forms.ToolStripMenuItem addTSMI = new System.Windows.Forms.ToolStripMenuItem();
			addTSMI.Text = addMenuStr;
            // The menu item and a double click both end in AddModule.
            addTSMI.Click += AddButton_Click;
			ContextMenuStrip.Items.Add(addTSMI);

			// 调用业务模块获取模块列表
			log.Debug("调用业务模块获取PROFINET模块列表");
			JArray moduleJArray = null;
			// The list is keyed by the hub's Id and is stored by the Success callback; on error or
			// a non-array reply the variable stays null.
			ServerClient.CreateRequest("/Business/ProfiNet/GetModuleList", hubId)
				.Success(moduleListObject =>
				{
					log.Debug("业务模块成功获取PROFINET模块列表");
					moduleJArray = moduleListObject as JArray;
				})
				.Error(ex =>
				{
					log.Error(ex, "业务模块未能成功获取PROFINET模块列表");
				})
				.Request();
			if (moduleJArray == null) { return; }
			// An empty list returns before Expand, leaving the node without children.
			if (moduleJArray.Count < 1) { return; }

			// 显示模块节点
			foreach (JToken moduleJToken in moduleJArray)
			{
				// IsFixed chooses the child type: true gives a ProfiNetFixedModule2TreeNode, which
				// fetches its own sub-module hub and list while rendering, so each fixed entry
				// adds up to two more server requests; false gives a used-module node.
				bool isFixed = moduleJToken.Value<bool>("IsFixed");

				if (isFixed)
				{
					ProfiNetFixedModule2TreeNode moduleTN = AppSession.GetAppBean("ProfiNetFixedModule2TreeNode").GetValue<ProfiNetFixedModule2TreeNode>();
					moduleTN.Tag = moduleJToken;
					moduleTN.RenderUI();
					Nodes.Add(moduleTN);
				}
				else
				{
					ProfiNetUsedModule2TreeNode moduleTN = AppSession.GetAppBean("ProfiNetUsedModule2TreeNode").GetValue<ProfiNetUsedModule2TreeNode>();
					moduleTN.Tag = moduleJToken;
					moduleTN.RenderUI();
					Nodes.Add(moduleTN);
				}
			}

			// 展开节点
			Expand();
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
								// page controls, sub-nodes and injected resources.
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

			// Once these fields are null, the node can no longer render or handle clicks, so
			// CloseUI must be the last call made on it.
			GUIStack = null;
			LanguageHelper = null;
			ServerClient = null;
			AppSession = null;
		}


		/// <summary> 单击 </summary>
		public override void OnClick()
		{
			BrowseModuleList();
		}


		/// <summary> 双击 </summary>
		public override void OnDoubleClick()
		{
			AddModule();
		}


		/// <summary> 刷新模块列表 </summary>
		public void RefreshModuleList()
		{
			// Current children are closed and cleared first, so the refresh replaces the list
			// instead of appending duplicates.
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

			// 获取集线器Id
			JToken hubJToken = Tag as JToken;
			if (hubJToken == null) { return; }
			string hubId = hubJToken.Value<string>("Id");

			// 调用业务模块获取模块列表
			log.Debug("调用业务模块获取PROFINET模块列表");
			JArray moduleJArray = null;
			ServerClient.CreateRequest("/Business/ProfiNet/GetModuleList", hubId)
				.Success(moduleListObject =>
				{
					log.Debug("业务模块成功获取PROFINET模块列表");
					moduleJArray = moduleListObject as JArray;
				})
				.Error(ex =>
				{
					log.Error(ex, "业务模块未能成功获取PROFINET模块列表");
				})
				.Request();
			if (moduleJArray == null) { return; }
			if (moduleJArray.Count < 1) { return; }

			// 显示模块节点
			foreach (JToken moduleJToken in moduleJArray)
			{
				bool isFixed = moduleJToken.Value<bool>("IsFixed");

				if (isFixed)
				{
					ProfiNetFixedModule2TreeNode moduleTN = AppSession.GetAppBean("ProfiNetFixedModule2TreeNode").GetValue<ProfiNetFixedModule2TreeNode>();
					moduleTN.Tag = moduleJToken;
					moduleTN.RenderUI();
					Nodes.Add(moduleTN);
				}
				else
				{
					ProfiNetUsedModule2TreeNode moduleTN = AppSession.GetAppBean("ProfiNetUsedModule2TreeNode").GetValue<ProfiNetUsedModule2TreeNode>();
					moduleTN.Tag = moduleJToken;
					moduleTN.RenderUI();
					Nodes.Add(moduleTN);
				}
			}

			// 展开节点
			Expand();
		}


		/// <summary> 初始化新实例 </summary>
		public ProfiNetModuleHub2TreeNode()
		{
			IsFolder = false;
			ExpandImageKey = "ProfiNetModuleHub";
			CollapseImageKey = "ProfiNetModuleHub";
			ImageKey = "ProfiNetModuleHub";
			SelectedImageKey = "ProfiNetModuleHub";
			Name = "ProfiNetModuleTreeNodeHub";
			Text = "ProfiNet Module Hub";
		}


		/// <summary> 浏览模块列表 </summary>
		private void BrowseModuleList()
		{
			if (ShieldEvent) { return; }
			ShieldEvent = true;

			JToken hubJToken = Tag as JToken;
			if (hubJToken != null)
			{
				// The single injected page control is reused: each click re-renders it with this
				// hub's data and hands it to the explorer.
				PageControl.Tag = hubJToken;
				PageControl.RenderUI();
				PageControl.Dock = DockStyle.Fill;
				BaseTRExplorer _TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
				_TRExplorer.ShowControl(PageControl);
			}

			ShieldEvent = false;
		}


		/// <summary> 添加模块 </summary>
		private void AddModule()
		{
			if (ShieldEvent) { return; }
			// The flag stays set through the whole dialog loop below and is cleared only at the
			// end.
			ShieldEvent = true;

			// 获取集线器
			JToken hubJToken = Tag as JToken;
			if (hubJToken != null)
			{
				// 显示表单
				Control parentControl = GUIStack.Peek();

				// The form gets the hub token itself as Tag, with no extra server lookup, and is
				// rendered once and reused for every pass.
				ProfiNetModuleAddPageForm ModuleAddPageForm = AppSession.GetAppBean("ProfiNetModuleAddPageForm").GetValue<ProfiNetModuleAddPageForm>();
				ModuleAddPageForm.Tag = hubJToken;
				ModuleAddPageForm.RenderUI();
				// 循环显示对话框，直到不再继续添加
				DialogResult result = DialogResult.Yes;
				do
				{
					// A Yes result reopens the dialog to add another module; any other result ends
					// the loop after a final refresh.
					result = ModuleAddPageForm.ShowDialog(parentControl);
					// 刷新模块列表
					TreeView _TreeView = TreeView;
					// Repainting is suspended while RefreshModuleList tears down and rebuilds the
					// children; the null check covers a node that is not attached to a tree.
					if (_TreeView != null) { _TreeView.BeginUpdate(); }
					RefreshModuleList();
					if (_TreeView != null) { _TreeView.EndUpdate(); }
				}
				while (result == DialogResult.Yes);
				ModuleAddPageForm.CloseUI();
				ModuleAddPageForm.Dispose();
			}

			ShieldEvent = false;
		}


		/// <summary> 事件-添加按钮被点击 </summary>
		private void AddButton_Click(object sender, EventArgs e)
		{
			AddModule();
		}
	}
}

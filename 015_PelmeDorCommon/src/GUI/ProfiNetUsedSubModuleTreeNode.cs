/*
 * Renders one tree node for a used PROFINET submodule, using the JToken stored in Tag. RenderUI
 * labels the node with GSDName, an underscore and a two-digit position, and builds an edit,
 * argument and delete context menu. For the developer role only, it also fetches the submodule's
 * variable groups and adds a rendered child node per group. A click shows PageControl in the
 * explorer, a double click or the argument item opens the argument group editor, and the edit item
 * opens an update form and then reloads and relabels the node. The delete item sends the deletion
 * on a background thread, then asks a hub parent on the UI thread to refresh its submodule list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
	[Obsolete]
	[AppUI(Name = "ProfiNetUsedSubModuleTreeNode", Type = typeof(ProfiNetUsedSubModuleTreeNode))]
	public class ProfiNetUsedSubModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
	{
		[AppResource]
		public IAppSession AppSession;

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		[AppResource("GUIStack")]
		public IGUIStack GUIStack;

		/// <summary>
		/// Compared with UserRoleEnum.Developer in RenderUI to decide whether variable group
		/// children are loaded.
		/// </summary>
		[AppResource("UserRole")]
		public int UserRole;

		[AppResource("ProfiNetVariableGroupListBrowsePageControl")]
		public ProfiNetVariableGroupListBrowsePageControl PageControl;

		/// <summary>
		/// Set while a render or handler is running. Every handler checks it first and returns
		/// early, so overlapping clicks or menu actions on this node are ignored.
		/// </summary>
		private bool ShieldEvent;

		private static Logger log = LogManager.GetCurrentClassLogger();

		public void RenderUI()
		{
			ShieldEvent = true;
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
				return;
			}
			// A missing PositionName is treated as empty, so rendering completes and ShieldEvent is cleared.
			string gsdName = jToken.Value<string>("GSDName");
			string positionName = jToken.Value<string>("PositionName") ?? string.Empty;
			string paddedPosition = positionName;
			if (positionName.Length < 2)
			{
				paddedPosition = positionName.PadLeft(2, '0');
			}
			StringBuilder stringBuilder = new StringBuilder(gsdName);
			stringBuilder.Append("_");
			stringBuilder.Append(paddedPosition);
			// No bracketed suffix is added here: GSDName "DAP" with position "5" gives "DAP_05".
			base.Text = stringBuilder.ToString();
			string editLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Edit}");
			string argumentLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");
			string deleteLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Delete}");
			base.ContextMenuStrip = new ContextMenuStrip();
			ToolStripMenuItem editItem = new ToolStripMenuItem();
			editItem.Text = editLabel;
			editItem.Click += EditButton_Click;
			ToolStripMenuItem argumentItem = new ToolStripMenuItem();
			argumentItem.Text = argumentLabel;
			argumentItem.Click += ArgButton_Click;
			ToolStripMenuItem deleteItem = new ToolStripMenuItem();
			deleteItem.Text = deleteLabel;
			deleteItem.Click += DeleteButton_Click;
			// Menu order is edit, argument, delete. A new menu is built on every render and
			// replaces the previous one.
			base.ContextMenuStrip.Items.AddRange(new ToolStripItem[3]
			{
				editItem,
				argumentItem,
				deleteItem
			});
			// Other roles still get the full menu but no group children, so the node has nothing
			// to expand.
			if (UserRole == UserRoleEnum.Developer)
			{
				string subModuleId = jToken.Value<string>("Id");
				log.Debug("调用业务模块获取PROFINET变量分组");
				JArray groupJArray = null;
				// The null check after Request() relies on the Success callback having run before
				// Request() returns; on error only a log entry is written and groupJArray stays
				// null.
				ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroupList", subModuleId).Success(delegate(object groupListObject)
				{
					log.Debug("业务模块成功获取PROFINET变量分组");
					groupJArray = (groupListObject as JArray);
				}).Error(delegate(Exception ex)
				{
					log.Error(ex, "业务模块未能成功获取PROFINET变量分组");
				})
					.Request();
				// A failed request, a non-array result or an empty array leaves the node without
				// children.
				if (groupJArray != null && groupJArray.Count >= 1)
				{
					foreach (JToken item in groupJArray)
					{
						ProfiNetVariableGroupTreeNode profiNetVariableGroupTreeNode = AppSession.GetAppBean("ProfiNetVariableGroupTreeNode").GetValue<ProfiNetVariableGroupTreeNode>();
						profiNetVariableGroupTreeNode.Tag = item;
						profiNetVariableGroupTreeNode.RenderUI();
						base.Nodes.Add(profiNetVariableGroupTreeNode);
					}
				}
			}
			ShieldEvent = false;
		}

		public void CloseUI()
		{
			// Child nodes that implement IAppUI are closed before the collection is cleared so
			// that each one can release its own resources.
			if (base.Nodes != null && base.Nodes.Count > 0)
			{
				foreach (TreeNode node in base.Nodes)
				{
					if (node is IAppUI)
					{
						IAppUI appUI = node as IAppUI;
						if (appUI != null)
						{
							appUI.CloseUI();
						}
					}
				}
				base.Nodes.Clear();
			}
			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}
			// The handlers dereference these fields, so none should run on this node after
			// CloseUI.
			LanguageHelper = null;
			GUIStack = null;
			ServerClient = null;
			AppSession = null;
		}

		public override void OnClick()
		{
			if (ShieldEvent)
			{
				return;
			}
			ShieldEvent = true;
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
				return;
			}
			BaseTRExplorer baseTRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
			if (baseTRExplorer != null)
			{
				// The page control's Tag is set to this submodule's token before RenderUI, so the
				// page renders from this node's data.
				PageControl.Tag = jToken;
				PageControl.RenderUI();
				PageControl.Dock = DockStyle.Fill;
				baseTRExplorer.ShowControl(PageControl);
			}
			ShieldEvent = false;
		}

		public override void OnDoubleClick()
		{
			if (ShieldEvent)
			{
				return;
			}
			ShieldEvent = true;
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
				return;
			}
			ProfiNetArgumentGroupEditPageForm argumentForm = AppSession.GetAppBean("ProfiNetArgumentGroupEditPageForm").GetValue<ProfiNetArgumentGroupEditPageForm>();
			argumentForm.Tag = jToken;
			// ShowDialog blocks, owned by the top form of GUIStack, and the shield stays raised
			// until the editor closes.
			argumentForm.ShowDialog(GUIStack.Peek());
			ShieldEvent = false;
		}

		public ProfiNetUsedSubModuleTreeNode()
		{
			IsFolder = false;
			ExpandImageKey = "ProfiNetSubModule";
			CollapseImageKey = "ProfiNetSubModule";
			base.ImageKey = "ProfiNetSubModule";
			base.SelectedImageKey = "ProfiNetSubModule";
			base.Name = "ProfiNetUsedSubModuleTreeNode";
			base.Text = "ProfiNet Submodule";
		}

		private void EditSubModule()
		{
			if (ShieldEvent)
			{
				return;
			}
			ShieldEvent = true;
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
				return;
			}
			// The Id is read before the dialog opens, and the reload below looks the submodule up
			// by this value.
			string subModuleId = jToken.Value<string>("Id");
			ProfiNetSubModuleUpdatePageForm updateForm = AppSession.GetAppBean("ProfiNetSubModuleUpdatePageForm").GetValue<ProfiNetSubModuleUpdatePageForm>();
			updateForm.Tag = jToken;
			updateForm.ShowDialog(GUIStack.Peek());
			log.Debug("调用业务模块获取PROFINET子模块");
			JToken moduleJToken1 = null;
			// The reload runs whether or not the dialog was confirmed, because the result of
			// ShowDialog is not checked; the node then reflects what the server returns.
			ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModule", subModuleId).Success(delegate(object moduleObject1)
			{
				log.Debug("业务模块成功获取PROFINET子模块");
				moduleJToken1 = (moduleObject1 as JToken);
			}).Error(delegate(Exception ex)
			{
				log.Error(ex, "业务模块未能成功获取PROFINET子模块");
			})
				.Request();
			// If the reload fails, the old Tag and label are kept and only an error is logged.
			if (moduleJToken1 == null)
			{
				log.Error("无法获取PROFINET子模块");
			}
			else
			{
				base.Tag = null;
				// Later clicks and menu actions use the reloaded token. Existing group children
				// are not rebuilt here.
				base.Tag = moduleJToken1;
				string gsdName = moduleJToken1.Value<string>("GSDName");
				string positionName = moduleJToken1.Value<string>("PositionName") ?? string.Empty;
				string paddedPosition = positionName;
				if (positionName.Length < 2)
				{
					paddedPosition = positionName.PadLeft(2, '0');
				}
				StringBuilder stringBuilder = new StringBuilder(gsdName);
				stringBuilder.Append("_");
				stringBuilder.Append(paddedPosition);
				base.Text = stringBuilder.ToString();
			}
			ShieldEvent = false;
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			EditSubModule();
		}

		/// <summary>
		/// Same steps as OnDoubleClick, reached through the argument menu item.
		/// </summary>
		private void ArgButton_Click(object sender, EventArgs e)
		{
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				JToken jToken = base.Tag as JToken;
				if (jToken == null)
				{
					ShieldEvent = false;
				}
				else
				{
					ProfiNetArgumentGroupEditPageForm argumentForm = AppSession.GetAppBean("ProfiNetArgumentGroupEditPageForm").GetValue<ProfiNetArgumentGroupEditPageForm>();
					argumentForm.Tag = jToken;
					argumentForm.ShowDialog(GUIStack.Peek());
					ShieldEvent = false;
				}
			}
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			if (ShieldEvent)
			{
				return;
			}
			ShieldEvent = true;
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
				return;
			}
			// The Id is read on the UI thread before the worker starts, so the thread never reads
			// Tag itself.
			string moduleId = jToken.Value<string>("Id");
			log.Debug("调用异步任务模块删除PROFINET已用子模块");
			// The delete request runs on a new thread so the UI thread is not blocked while the
			// server works.
			new Thread((ThreadStart)delegate
			{
				ServerClient.CreateRequest("/Actuator/ProfiNet/Sub/DeleteModule", moduleId).Success(delegate
				{
					log.Debug("异步任务模块成功删除PROFINET已用子模块");
				}).Error(delegate(Exception ex)
				{
					log.Error(ex, "异步任务模块未能成功删除PROFINET已用子模块");
				})
					.Request();
				// Invoke runs the refresh on the thread that owns the root form, where tree nodes
				// may be changed. It runs after the request whether the deletion succeeded or
				// failed.
				GUIStack.RootGUI.Invoke((ThreadStart)delegate
				{
					TreeNode parent = base.Parent;
					if (parent != null)
					{
						// Only a parent that implements IProfiNetSubModuleHubTreeNode is
						// refreshed. A detached node or any other parent is left unchanged.
						if (parent is IProfiNetSubModuleHubTreeNode)
						{
							IProfiNetSubModuleHubTreeNode profiNetSubModuleHubTreeNode = parent as IProfiNetSubModuleHubTreeNode;
							if (profiNetSubModuleHubTreeNode == null)
							{
								return;
							}
							profiNetSubModuleHubTreeNode.RefreshSubModuleList();
						}
					}
				});
			}).Start();
			// The shield is lowered as soon as the thread starts, so it does not cover the
			// background deletion and another click can start a second request.
			ShieldEvent = false;
		}
	}
}

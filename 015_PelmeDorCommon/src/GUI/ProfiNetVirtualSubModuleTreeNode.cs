/*
 * Renders one tree node for a virtual PROFINET submodule, using the JToken stored in Tag. RenderUI
 * labels the node with GSDName, a two-digit position and a translated virtual marker, and adds a
 * single argument menu item. It then requests the submodule's variable groups and adds one
 * rendered child node per group. A click shows PageControl in the explorer, and a double click or
 * the menu item opens the argument group editor modally. ShieldEvent blocks overlapping actions,
 * and CloseUI closes the children and PageControl and clears the resource fields.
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
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
	[Obsolete]
	[AppUI(Name = "ProfiNetVirtualSubModuleTreeNode", Type = typeof(ProfiNetVirtualSubModuleTreeNode))]
	public class ProfiNetVirtualSubModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
	{
		[AppResource]
		public IAppSession AppSession;

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		[AppResource("GUIStack")]
		public IGUIStack GUIStack;

		[AppResource("ProfiNetVariableGroupListBrowsePageControl")]
		public ProfiNetVariableGroupListBrowsePageControl PageControl;

		/// <summary>
		/// Set while a render or handler runs. OnClick, OnDoubleClick and ArgButton_Click return
		/// immediately while it is set.
		/// </summary>
		private bool ShieldEvent;

		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Always loads variable groups, with no role check. A missing PositionName is treated as
		/// an empty position.
		/// </summary>
		public void RenderUI()
		{
			ShieldEvent = true;
			// Translated before the Tag check, so the lookup happens even when there is nothing to
			// render.
			string virtualLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Virtual}");
			JToken jToken = base.Tag as JToken;
			if (jToken == null)
			{
				ShieldEvent = false;
			}
			else
			{
				string gsdName = jToken.Value<string>("GSDName");
				string positionName = jToken.Value<string>("PositionName") ?? string.Empty;
				string paddedPosition = positionName;
				// Positions shorter than two characters get leading zeros: "4" becomes "04" and a
				// missing position becomes "00".
				if (positionName.Length < 2)
				{
					paddedPosition = positionName.PadLeft(2, '0');
				}
				// GSDName "DAP" with position "4" gives "DAP_04(", then the translated virtual
				// marker and ")".
				StringBuilder stringBuilder = new StringBuilder(gsdName);
				stringBuilder.Append("_");
				stringBuilder.Append(paddedPosition);
				stringBuilder.Append("(");
				stringBuilder.Append(virtualLabel);
				stringBuilder.Append(")");
				base.Text = stringBuilder.ToString();
				string argumentLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");
				base.ContextMenuStrip = new ContextMenuStrip();
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
				toolStripMenuItem.Text = argumentLabel;
				toolStripMenuItem.Click += ArgButton_Click;
				base.ContextMenuStrip.Items.Add(toolStripMenuItem);
				string subModuleId = jToken.Value<string>("Id");
				log.Debug("调用业务模块获取PROFINET变量分组");
				JArray groupJArray = null;
				// The group check below relies on the Success callback having set groupJArray by
				// the time Request() returns; the Error callback only logs.
				ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroupList", subModuleId).Success(delegate(object groupListObject)
				{
					log.Debug("业务模块成功获取PROFINET变量分组");
					groupJArray = (groupListObject as JArray);
				}).Error(delegate(Exception ex)
				{
					log.Error(ex, "业务模块未能成功获取PROFINET变量分组");
				})
					.Request();
				// No child nodes are added if the request failed, returned a non-array value or
				// returned an empty array.
				if (groupJArray != null && groupJArray.Count >= 1)
				{
					foreach (JToken item in groupJArray)
					{
						// Each group gets a new node from the session, carrying that group's token
						// and rendered before it is added.
						ProfiNetVariableGroupTreeNode profiNetVariableGroupTreeNode = AppSession.GetAppBean("ProfiNetVariableGroupTreeNode").GetValue<ProfiNetVariableGroupTreeNode>();
						profiNetVariableGroupTreeNode.Tag = item;
						profiNetVariableGroupTreeNode.RenderUI();
						base.Nodes.Add(profiNetVariableGroupTreeNode);
					}
				}
				ShieldEvent = false;
			}
		}

		public void CloseUI()
		{
			// Children that implement IAppUI are closed before the collection is cleared.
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
			// The handlers use these fields, so none should run on this node after CloseUI.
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
				// The page is pointed at this submodule's token before it renders and is docked to
				// fill the explorer area.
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
			// ShowDialog blocks until the editor closes and is owned by the form on top of
			// GUIStack; the shield stays raised meanwhile.
			argumentForm.ShowDialog(GUIStack.Peek());
			ShieldEvent = false;
		}

		public ProfiNetVirtualSubModuleTreeNode()
		{
			// These defaults show until RenderUI replaces Text; all image keys use the same
			// submodule icon.
			IsFolder = false;
			ExpandImageKey = "ProfiNetSubModule";
			CollapseImageKey = "ProfiNetSubModule";
			base.ImageKey = "ProfiNetSubModule";
			base.SelectedImageKey = "ProfiNetSubModule";
			base.Name = "ProfiNetVirtualSubModuleTreeNode";
			base.Text = "ProfiNet Submodule";
		}

		/// <summary>
		/// Same steps as OnDoubleClick, reached through the context menu item.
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
	}
}

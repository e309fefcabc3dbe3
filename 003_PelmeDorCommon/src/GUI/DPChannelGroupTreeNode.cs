/*
 * Tree node for one channel group: its Tag holds the group's JSON, RenderUI shows the group name,
 * and a click hands that JSON to the channel list page and shows the page in the explorer. CloseUI
 * drops the session and closes the page.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common;
using PelmeDor.Common.XML;
using PelmeDor.Common.GUI;

namespace PelmeDor.Common.GUI{
	[AppUI(Name="DPChannelGroupTreeNode", Type=typeof(DPChannelGroupTreeNode))]
	public class DPChannelGroupTreeNode : TRTreeNode, IAppUI,IAppUIRender,IAppUICloser {
		[AppResource]
		public IAppSession AppSession;
		[AppResource("DPChannelListPageControl")]
		public DPChannelListPageControl ModulePanel;
		public DPChannelGroupTreeNode():base(){
			IsFolder = false;//是否文件夹
			ExpandImageKey = "IOModule";
			CollapseImageKey = "IOModule";
			ImageKey = "IOModule";
			SelectedImageKey = "IOModule";
			Text="Channel Group";
		}
		public void RenderUI(){
			var JGroup = Tag as JToken;
			// If Tag is not a JToken, the default caption "Channel Group" stays.
			if(JGroup != null){
				string name = JGroup.Value<string>("Name");
				Text = name;
			}
		}
		public void CloseUI(){
			AppSession = null;
			if(ModulePanel != null){
				ModulePanel.CloseUI();
				ModulePanel = null;
			}
		}
        public override void OnClick()
		{
			var manager = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
			if (manager != null)
			{
				// The page gets the group JSON itself, not this node, before it renders.
				ModulePanel.Tag = Tag;
				ModulePanel.RenderUI();
				manager.ShowControl(ModulePanel);
			}
		}
	}
}

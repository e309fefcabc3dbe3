/*
 * Tree node for one device: RenderUI asks the server for the device's channel groups and adds one
 * DPChannelGroupTreeNode per group, each given its group JSON and rendered. A click passes this
 * node to the group page and shows that page in the explorer. CloseUI clears the session, the
 * server client and the page, so OnClick and RenderUI need them still set.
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
	[AppUI(Name="DPDeviceTreeNode", Type=typeof(DPDeviceTreeNode))]
	public class DPDeviceTreeNode : TRTreeNode, IAppUI,IAppUIRender,IAppUICloser {
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource]
		public IAppSession AppSession;
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("DPChannelGroupPageControl")]
		public DPChannelGroupPageControl ModulePanel;
		public DPDeviceTreeNode():base(){
			IsFolder = false;//是否文件夹
			ExpandImageKey = "Device";
			CollapseImageKey = "Device";
			ImageKey = "Device";
			SelectedImageKey = "Device";
			Text="Channel Group Hub";
		}
		public void RenderUI(){
			////重新加载，先把扩展模块处理
			Nodes.Clear();
			////加载模块
			var JDevice = Tag as JToken;
			if(JDevice != null){
				string name = JDevice.Value<string>("Name");
				string deviceId = JDevice.Value<string>("Id");
				Text = name;
				JArray JModules = null;
				log.Debug("调用数据库模块获取DP扩展模块列表");
				ServerClient.CreateRequest(
					"/DP/GetGroupListByDeviceId",
					deviceId
				).Success(delegate(object groupListObject){
					log.Debug("数据库模块成功获取DP扩展模块列表");
					JModules  = groupListObject as JArray;
				}).Error(delegate(Exception ex){
					log.Error(ex,"数据库模块未能成功获取DP扩展模块列表");
				}).Request();
				// JModules is filled only inside the Success callback, so children appear only if
				// that callback ran before Request returned; on error the node is left with no
				// children, since Nodes was cleared first.
				if(JModules != null && JModules.Count > 0){
					foreach (JToken jModule in JModules) {
						DPChannelGroupTreeNode channelNode = AppSession.GetAppBean("DPChannelGroupTreeNode").GetValue<DPChannelGroupTreeNode>();
						channelNode.Tag = jModule;
						channelNode.RenderUI();
						Nodes.Add(channelNode);
					}
				}
			}
		}
		public void CloseUI(){
			AppSession = null;
			ServerClient = null;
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
				// Unlike the group node, this passes the node itself, not its JSON, as the page's
				// Tag.
				ModulePanel.Tag = this;
				ModulePanel.RenderUI();
				manager.ShowControl(ModulePanel);
			}
		}
	}
}

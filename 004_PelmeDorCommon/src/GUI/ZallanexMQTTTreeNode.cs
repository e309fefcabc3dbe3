/*
 * A tree node for an MQTT entry whose Tag holds the entry's JSON. Double-clicking the node, or
 * choosing edit from its context menu, opens an edit form as a modal dialog owned by the top of
 * the GUI stack.
 */
using System;
using Mimevan.Tools;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor;

namespace PelmeDor.Common.GUI {
	/// <summary>
	/// 施耐德主机树型菜单节点显示前端实现类。
	/// </summary>
	[AppUI(Name = "ZallanexMQTTTreeNode", Type = typeof(ZallanexMQTTTreeNode))]
	public class ZallanexMQTTTreeNode : DefaultMQTTTreeNode {
		
		private static Logger log=LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 鼠标左键双击响应事件。
		/// </summary>
		public override void OnDoubleClick() {
			ShowEditMQTT();
		}

		/// <summary>
		/// 右键菜单编辑事件响应方法。
		/// </summary>
		protected override void OnEditMQTT() {
			ShowEditMQTT();
		}
		
		/// <summary>
		/// 默认实例化方法。
		/// </summary>	
		public ZallanexMQTTTreeNode():base() {
			// All four image keys use the same name, so the icon does not change when the node
			// expands, collapses or is selected.
			string text = TATKConfiguration.LanguageHelper.Translate("${MQTT.Zallanex.GUI.Name}");
			ExpandImageKey = "ZallanexMQTT";
			CollapseImageKey = "ZallanexMQTT";
			ImageKey = "ZallanexMQTT";
			SelectedImageKey = "ZallanexMQTT";
			Name = "ZallanexMQTTNode";
			Text = text;
		}
		
		
		/// <summary>
		/// 显示编辑施耐德MQTT协议页面。
		/// </summary>
		private void ShowEditMQTT(){
			JToken mqttJToken=this.Tag as JToken;
			if(mqttJToken==null){
				return;
			}
			// The form is fetched from AppSession by name and receives the whole entry, not just
			// its "Protocol" part.
			UpdateZallanexMQTTProtocolPageForm form=AppSession.GetAppBean("UpdateZallanexMQTTProtocolPageForm").GetValue<UpdateZallanexMQTTProtocolPageForm>();
			form.Tag=mqttJToken;
			form.ShowDialog(GUIStack.Peek());
		}
	}
}

/*
 * An editor panel for the protocol JSON held in Tag. RenderUI loads the translated error texts and
 * fills six boxes from the keep-alive, min and max upload timeouts, client id, user name and
 * password. CheckProtocol reads the boxes back and shows an error box for the first bad field,
 * returning null. Otherwise it returns a deep copy of Tag carrying the new values. RenderUI must
 * run before CheckProtocol, because it fills the texts those message boxes show.
 */
using System;
using System.ComponentModel;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System.Windows.Forms;
using NLog;
using TorvoLin;
using TorvoLin.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor;

namespace PelmeDor.Common.GUI {
	/// <summary>
	/// 施耐德MQTT协议编辑页面前端实现类。
	/// </summary>
	[AppUI(Name = "UpdateZallanexMQTTProtocolPageControl", Type = typeof(UpdateZallanexMQTTProtocolPageControl))]
	public class UpdateZallanexMQTTProtocolPageControl : UserControl,IAppUI,IAppUIRender,IAppUICloser {
		
		private static Logger log=LogManager.GetCurrentClassLogger();
		
		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;
		[AppResource("GUIStack")]
		public IGUIStack GUIStack;
		
		//错误提示信息标题缓存
		private string ErrorText;
		//keepalive的文本缓存
		private string KeepAliveNULLText;
		//上传最小时间阈值的文本缓存
		private string MinUpDataTimeoutNULLText;
		//上传最大时间阈值的文本缓存
		private string MaxUpDataTimeoutNULLText;
		//client_id的文本缓存
		private string ClientIDNULLText;
		//user_name的文本缓存
		private string UserNameNULLText;
		//password的文本缓存
		private string PasswordNULLText;
		
		private IContainer components=null;
		private Label keepAliveLB;
		private Label minUpDataTimeoutLB;
		private Label maxUpDataTimeoutLB;
		private Label clientIdLB;
		private Label userNameLB;
		private Label passwordLB;
		private Label minUpDataTimeoutUnitLB;
		private Label maxUpDataTimeoutUnitLB;
		private GroupBox upDataTimeoutGB;
		private GroupBox connectionProtocolGB;
		private IntegerBox keepAliveTB;
		private IntegerBox minUpDataTimeoutTB;
		private IntegerBox maxUpDataTimeoutTB;
		private TextBox userNameTB;
		private TextBox clientIdTB;
		private TextBox passwordTB;
		private Label keepAliveUnitLB;

		/// <summary>
		/// 默认实例化方法。
		/// </summary>
		public UpdateZallanexMQTTProtocolPageControl(){
			InitializeComponent();
		}
		
		/// <summary>
		/// 渲染当前UI。
		/// </summary>
		public void RenderUI() {
			JToken protocol=Tag as JToken;
			// With no Tag nothing is filled and the cached texts stay null; CheckProtocol then
			// also returns null without showing anything.
			if(protocol==null){
				return;
			}
			ErrorText=LanguageHelper.Translate("${MQTT.Zallanex.MessageType.Error}");
			KeepAliveNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.KeepAliveNULL}");
			MinUpDataTimeoutNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.MinUpDataTimeoutNULL}");
			MaxUpDataTimeoutNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.MaxUpDataTimeoutNULL}");
			ClientIDNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.ClientIDNULL}");
			UserNameNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.UserNameNULL}");
			PasswordNULLText=LanguageHelper.Translate("${MQTT.Zallanex.GUI.PasswordNULL}");	
			// Value<string> turns the stored numbers into text, so 10 becomes "10"; a missing key
			// gives null.
			string keepAliveString=protocol.Value<string>("KeepAlive");
			string upDataMinTimeString=protocol.Value<string>("UpDataMinTimeout");
			string upDataMaxTimeString=protocol.Value<string>("UpDataMaxTimeout");
			string clientId=protocol.Value<string>("ClientId");
			string userName=protocol.Value<string>("UserName");
			string password=protocol.Value<string>("Password");

			/**-------------keep alive-------------**/
			keepAliveTB.Text=keepAliveString;
			/**-------------min data updata time-------------**/
			minUpDataTimeoutTB.Text=upDataMinTimeString;
			/**-------------max data updata time-------------**/
			maxUpDataTimeoutTB.Text=upDataMaxTimeString;
			/**-------------clientId-------------**/
			clientIdTB.Text=clientId;
			/**-------------userName-------------**/
			userNameTB.Text=userName;
			/**-------------password-------------**/
			passwordTB.Text=password;
		}
		
		/// <summary>
		/// 关闭当前UI并释放引用的资源。
		/// </summary>
		public void CloseUI() {
			LanguageHelper=null;
			GUIStack=null;
		}
		
		/// <summary>
		/// 检查用户的输入是否合法，合法则返回内封的施耐德MQTT协议数据。
		/// </summary>
		/// <returns>
		/// 提取到的值。
		/// </returns>
		public JToken CheckProtocol(){
			log.Debug("检查用户的输入是否正确...");
			JToken zallanexMQTTProtocolJToken=null;
			// Each box is trimmed, so "  " counts as empty, and a password loses its leading and
			// trailing spaces before it is saved.
			string keepAliveString=keepAliveTB.Text.Trim();
			string upDataMinTimeString=minUpDataTimeoutTB.Text.Trim();
			string upDataMaxTimeString=maxUpDataTimeoutTB.Text.Trim();
			string clientId=clientIdTB.Text.Trim();
			string userName=userNameTB.Text.Trim();
			string password=passwordTB.Text.Trim();
			JToken mqttProtocolJToken=Tag as JToken;
			// This branch is empty on purpose: with no Tag the method skips every check and
			// returns null.
			if(mqttProtocolJToken==null){
			}else if(!int.TryParse(keepAliveString,out int keepAlive)){
				ShowMessageBox(KeepAliveNULLText);
			}else if(!int.TryParse(upDataMinTimeString,out int upDataMinTimeout)){
				ShowMessageBox(MinUpDataTimeoutNULLText);
			}else if(!int.TryParse(upDataMaxTimeString,out int upDataMaxTimeout)){
				ShowMessageBox(MaxUpDataTimeoutNULLText);
			}else if(String.IsNullOrEmpty(clientId)){
				ShowMessageBox(ClientIDNULLText);
			}else if(String.IsNullOrEmpty(userName)){
				ShowMessageBox(UserNameNULLText);
			}else if(String.IsNullOrEmpty(password)){
				ShowMessageBox(PasswordNULLText);
			}else{
				// DeepClone leaves Tag untouched and keeps any keys that the six writes below do
				// not set; the three numbers are stored as integers, not strings.
				zallanexMQTTProtocolJToken=mqttProtocolJToken.DeepClone();
				zallanexMQTTProtocolJToken["KeepAlive"]=keepAlive;
				zallanexMQTTProtocolJToken["UpDataMinTimeout"]=upDataMinTimeout;
				zallanexMQTTProtocolJToken["UpDataMaxTimeout"]=upDataMaxTimeout;
				zallanexMQTTProtocolJToken["ClientId"]=clientId;
				zallanexMQTTProtocolJToken["UserName"]=userName;
				zallanexMQTTProtocolJToken["Password"]=password;
			}
			log.Debug("检查完成");
			return zallanexMQTTProtocolJToken;
		}
		
		#region 工具
		/// <summary>
		/// 显示提示窗口。
		/// </summary>
		private void ShowMessageBox(string param){
			// The owner is the top of GUIStack; when this control sits inside the adding form,
			// that is the form itself, since its RenderUI pushed it.
			MessageBox.Show(GUIStack.Peek(),param,ErrorText,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		#endregion
		
		/// <summary>
		/// 释放使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing&&components!=null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// 初始化控件组件。
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources=new ComponentResourceManager(typeof(UpdateZallanexMQTTProtocolPageControl));
			keepAliveLB=new Label();
			minUpDataTimeoutLB=new Label();
			maxUpDataTimeoutLB=new Label();
			clientIdLB=new Label();
			userNameLB=new Label();
			passwordLB=new Label();
			minUpDataTimeoutUnitLB=new Label();
			maxUpDataTimeoutUnitLB=new Label();
			upDataTimeoutGB=new GroupBox();
			maxUpDataTimeoutTB=new IntegerBox();
			minUpDataTimeoutTB=new IntegerBox();
			connectionProtocolGB=new GroupBox();
			passwordTB=new TextBox();
			userNameTB=new TextBox();
			clientIdTB=new TextBox();
			keepAliveTB=new IntegerBox();
			keepAliveUnitLB=new Label();
			upDataTimeoutGB.SuspendLayout();
			connectionProtocolGB.SuspendLayout();
			SuspendLayout();
			//keepAliveLB
			resources.ApplyResources(keepAliveLB,"keepAliveLB");
			keepAliveLB.Name="keepAliveLB";
			//minUpDataTimeoutLB
			resources.ApplyResources(minUpDataTimeoutLB,"minUpDataTimeoutLB");
			minUpDataTimeoutLB.Name="minUpDataTimeoutLB";
			//maxUpDataTimeoutLB
			resources.ApplyResources(maxUpDataTimeoutLB,"maxUpDataTimeoutLB");
			maxUpDataTimeoutLB.Name="maxUpDataTimeoutLB";
			//clientIdLB
			resources.ApplyResources(clientIdLB,"clientIdLB");
			clientIdLB.Name="clientIdLB";
			//userNameLB
			resources.ApplyResources(userNameLB,"userNameLB");
			userNameLB.Name="userNameLB";
			//passwordLB
			resources.ApplyResources(passwordLB,"passwordLB");
			passwordLB.Name="passwordLB";
			//minUpDataTimeoutUnitLB
			resources.ApplyResources(minUpDataTimeoutUnitLB,"minUpDataTimeoutUnitLB");
			minUpDataTimeoutUnitLB.Name="minUpDataTimeoutUnitLB";
			//maxUpDataTimeoutUnitLB
			resources.ApplyResources(maxUpDataTimeoutUnitLB,"maxUpDataTimeoutUnitLB");
			maxUpDataTimeoutUnitLB.Name="maxUpDataTimeoutUnitLB";
			//upDataTimeoutGB
			resources.ApplyResources(upDataTimeoutGB,"upDataTimeoutGB");
			upDataTimeoutGB.Controls.Add(maxUpDataTimeoutTB);
			upDataTimeoutGB.Controls.Add(minUpDataTimeoutTB);
			upDataTimeoutGB.Controls.Add(minUpDataTimeoutLB);
			upDataTimeoutGB.Controls.Add(maxUpDataTimeoutUnitLB);
			upDataTimeoutGB.Controls.Add(maxUpDataTimeoutLB);
			upDataTimeoutGB.Controls.Add(minUpDataTimeoutUnitLB);
			upDataTimeoutGB.Name="upDataTimeoutGB";
			upDataTimeoutGB.TabStop=false;
			//maxUpDataTimeoutTB
			resources.ApplyResources(maxUpDataTimeoutTB,"maxUpDataTimeoutTB");
			maxUpDataTimeoutTB.Name="maxUpDataTimeoutTB";
			//minUpDataTimeoutTB
			resources.ApplyResources(minUpDataTimeoutTB,"minUpDataTimeoutTB");
			minUpDataTimeoutTB.Name="minUpDataTimeoutTB";
			//connectionProtocolGB
			resources.ApplyResources(connectionProtocolGB,"connectionProtocolGB");
			connectionProtocolGB.Controls.Add(passwordTB);
			connectionProtocolGB.Controls.Add(userNameTB);
			connectionProtocolGB.Controls.Add(clientIdTB);
			connectionProtocolGB.Controls.Add(clientIdLB);
			connectionProtocolGB.Controls.Add(userNameLB);
			connectionProtocolGB.Controls.Add(passwordLB);
			connectionProtocolGB.Name="connectionProtocolGB";
			connectionProtocolGB.TabStop=false;
			//passwordTB
			resources.ApplyResources(passwordTB,"passwordTB");
			passwordTB.Name="passwordTB";
			//userNameTB
			resources.ApplyResources(userNameTB,"userNameTB");
			userNameTB.Name="userNameTB";
			//clientIdTB
			resources.ApplyResources(clientIdTB,"clientIdTB");
			clientIdTB.Name="clientIdTB";
			//keepAliveTB
			resources.ApplyResources(keepAliveTB,"keepAliveTB");
			keepAliveTB.Name="keepAliveTB";
			//keepAliveUnitLB
			resources.ApplyResources(keepAliveUnitLB,"keepAliveUnitLB");
			keepAliveUnitLB.Name="keepAliveUnitLB";
			//UpdateZallanexMQTTProtocolPageControl
			resources.ApplyResources(this,"$this");
			AutoScaleMode=AutoScaleMode.Dpi;
			Controls.Add(keepAliveUnitLB);
			Controls.Add(keepAliveTB);
			Controls.Add(connectionProtocolGB);
			Controls.Add(upDataTimeoutGB);
			Controls.Add(keepAliveLB);
			Name="UpdateZallanexMQTTProtocolPageControl";
			upDataTimeoutGB.ResumeLayout(false);
			upDataTimeoutGB.PerformLayout();
			connectionProtocolGB.ResumeLayout(false);
			connectionProtocolGB.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}

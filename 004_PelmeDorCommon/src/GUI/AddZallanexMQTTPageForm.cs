/*
 * A dialog that adds an MQTT entry: its Tag holds the whole entry as JSON, and an embedded
 * UpdateZallanexMQTTProtocolPageControl edits that entry's "Protocol" part. On load, RenderUI
 * hands that part to the control and pushes the form onto the GUI stack. On OK, the control
 * validates the input, the result replaces "Protocol", and the entry is sent to
 * "/Business/MQTT/AddMQTT". The form closes only when a non-empty id string comes back. Closing
 * pops the stack and drops the injected references, so RenderUI and CloseUI must run as a pair.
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
	/// 用于添加施耐德MQTT的页面前端实现类。
	/// </summary>
	[AppUI(Name = "AddZallanexMQTTPageForm", Type = typeof(AddZallanexMQTTPageForm))]
	public class AddZallanexMQTTPageForm : Form,IAppUI,IAppUIRender,IAppUICloser {
		
		private static Logger log=LogManager.GetCurrentClassLogger();
		
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("GUIStack")]
		public IGUIStack GUIStack;
		[AppResource("UpdateZallanexMQTTProtocolPageControl")]
		public UpdateZallanexMQTTProtocolPageControl PageControl;
		
		//事件屏蔽开关
		private bool ShieldEvent=false;
		
		private IContainer components=null;
		private Panel buttonPanel;
		private TableLayoutPanel buttonTLP;
		private Button okBtn;
		private Button cancelBtn;
		private Panel contentPanel;
		private TableLayoutPanel contentTLP;
		private Panel markPanel;
		
		/// <summary>
		/// 默认实例化方法。
		/// </summary>
		public AddZallanexMQTTPageForm(){
			InitializeComponent();
		}
		
		
		
		#region 事件响应
		/// <summary>
		/// 窗体加载相应方法。
		/// </summary>
		private void AddZallanexMQTTPageForm_Load(object sender, EventArgs e) {
			RenderUI();
		}
		
		/// <summary>
		/// 窗口关闭相应方法。
		/// </summary>
		private void AddZallanexMQTTPageForm_FormClosing(object sender, FormClosingEventArgs e) {
			CloseUI();
		}
		
		/// <summary>
		/// 用户按下取消按钮响应方法。
		/// </summary>
		private void cancelBtn_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// 用户按下添加按钮响应方法。
		/// </summary>
		private void okBtn_Click(object sender, EventArgs e) {
			log.Debug("添加施耐德MQTT协议按钮点击事件...");
			// ShieldEvent stops a second click from starting another check and request while one
			// is under way; it is reset at the end whatever the outcome.
			if(!ShieldEvent){
				ShieldEvent=true;
				JToken saveJToken=Tag as JToken;
				if(saveJToken!=null){
					//检查用户输入
					JToken zallanexMQTT=PageControl.CheckProtocol();
					if(zallanexMQTT!=null){
						// This overwrites "Protocol" in Tag before the request is made, so Tag
						// keeps the edited values even if adding fails.
						saveJToken["Protocol"]=zallanexMQTT;
						log.Debug("调用业务模块添加施耐德MQTT");
						String savedMQTTId = null;
						ServerClient.CreateRequest("/Business/MQTT/AddMQTT",saveJToken).
							Success(mqttIdObject=>{
									log.Debug("业务模块成功添加施耐德MQTT");
									savedMQTTId=mqttIdObject as string;})
							.Error(ex=>{log.Error(ex,"业务模块未能成功添加施耐德MQTT");})
							.Request();
						// The id is read right after Request(), so it is non-empty only if the
						// Success callback has already run and yielded a string; a result that is
						// not a string becomes null and the dialog stays open.
						if(String.IsNullOrEmpty(savedMQTTId)){
							log.Error("无法添加施耐德MQTT");
						}else{
							Close();
						}
					}
				}
				ShieldEvent=false;
			}
			log.Debug("事件完成");
		}
		#endregion
		
		/// <summary>
		/// 渲染当前UI。
		/// </summary>
		public void RenderUI() {
			JToken mqttJToken=Tag as JToken;
			if(mqttJToken!=null){
				JToken zallanexMQTTProtocolJToken=mqttJToken["Protocol"];
				if(zallanexMQTTProtocolJToken!=null){
					PageControl.Tag=zallanexMQTTProtocolJToken;
					PageControl.RenderUI();
					PageControl.Dock=DockStyle.Fill;
					markPanel.Controls.Add(PageControl);
				}
			}
			// The form is pushed even when Tag has no "Protocol", so the Pop in CloseUI has an
			// entry to remove.
			GUIStack.Push(this);
		}
		
		/// <summary>
		/// 关闭当前UI并释放引用的资源。
		/// </summary>
		public void CloseUI() {
			GUIStack.Pop();
			ServerClient=null;
			GUIStack=null;
			PageControl.CloseUI();
			PageControl=null;
		}
		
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
		/// 初始化窗体组件。
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources=new ComponentResourceManager(typeof(AddZallanexMQTTPageForm));
			buttonPanel=new Panel();
			buttonTLP=new TableLayoutPanel();
			okBtn=new Button();
			cancelBtn=new Button();
			contentPanel=new Panel();
			contentTLP=new TableLayoutPanel();
			markPanel=new Panel();
			buttonPanel.SuspendLayout();
			buttonTLP.SuspendLayout();
			contentPanel.SuspendLayout();
			contentTLP.SuspendLayout();
			SuspendLayout();
			//buttonPanel
			buttonPanel.Controls.Add(buttonTLP);
			resources.ApplyResources(buttonPanel,"buttonPanel");
			buttonPanel.Name="buttonPanel";
			//buttonTLP
			resources.ApplyResources(buttonTLP,"buttonTLP");
			buttonTLP.Controls.Add(okBtn,1,0);
			buttonTLP.Controls.Add(cancelBtn,3,0);
			buttonTLP.Name="buttonTLP";
			//okBtn
			resources.ApplyResources(okBtn,"okBtn");
			okBtn.Name="okBtn";
			okBtn.UseVisualStyleBackColor=true;
			okBtn.Click+=new EventHandler(okBtn_Click);
			//cancelBtn
			resources.ApplyResources(cancelBtn,"cancelBtn");
			cancelBtn.Name="cancelBtn";
			cancelBtn.UseVisualStyleBackColor=true;
			cancelBtn.Click+=new EventHandler(cancelBtn_Click);
			//contentPanel
			contentPanel.Controls.Add(contentTLP);
			resources.ApplyResources(contentPanel,"contentPanel");
			contentPanel.Name="contentPanel";
			//contentTLP
			resources.ApplyResources(contentTLP,"contentTLP");
			contentTLP.Controls.Add(markPanel,1,1);
			contentTLP.Name="contentTLP";
			//markPanel
			resources.ApplyResources(markPanel,"markPanel");
			markPanel.Name="markPanel";
			//AddZallanexMQTTPageForm
			resources.ApplyResources(this,"$this");
			AutoScaleMode=AutoScaleMode.Dpi;
			Controls.Add(contentPanel);
			Controls.Add(buttonPanel);
			Name="AddZallanexMQTTPageForm";
			FormClosing+=new FormClosingEventHandler(AddZallanexMQTTPageForm_FormClosing);
			Load+=new EventHandler(AddZallanexMQTTPageForm_Load);
			buttonPanel.ResumeLayout(false);
			buttonTLP.ResumeLayout(false);
			contentPanel.ResumeLayout(false);
			contentTLP.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}

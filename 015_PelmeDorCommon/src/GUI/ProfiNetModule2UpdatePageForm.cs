/*
 * Provides a modal dialog for editing one PROFINET module. On Load it renders the injected page
 * control with the module JSON from Tag, places it in the content panel and pushes the form onto
 * the GUI stack. FormClosing closes the page control and pops the stack again. OK validates the
 * input through the page control, sends the update on a background thread, and closes the form
 * from the UI thread once the request returns.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App = Mimevan.Tools.App;
using CSS = Mimevan.Tools.CSS;

namespace PelmeDor.Common.GUI
{
	[ToolboxItem(false)]
	[AppUI(Name = "ProfiNetModule2UpdatePageForm", Type = typeof(ProfiNetModule2UpdatePageForm))]
	public class ProfiNetModule2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
	{
		/// <summary> 事件服务器客户端 </summary>
		[App.Local.AppResource]
		public CSS.Local.IEventServerClient ServerClient;
		/// <summary> GUI堆栈 </summary>
		[App.Local.AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack = null;
		/// <summary> 页面控件 </summary>
		[App.Local.AppResource("ProfiNetModule2UpdatePageControl")]
		public ProfiNetModule2UpdatePageControl PageControl;
		/// <summary> 日志 </summary>
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
		/// <summary> 屏蔽事件 </summary>
		private bool ShieldEvent = false;

		/// <summary> 组件容器 </summary>
		private IContainer components = null;
		/// <summary>
		/// centerTLP holds contentPanel in row 0 and the button row below it; buttonTLP places OK
		/// in column 1 and Cancel in column 3.
		/// </summary>
		private TableLayoutPanel centerTLP;
		private TableLayoutPanel buttonTLP;
		private Button okBtn;
		private Button cancelBTn;
		private Panel contentPanel;


		/// <summary> 渲染 </summary>
		public void RenderUI()
		{
			if (Tag is JToken ModuleJToken)
			{
				PageControl.Tag = ModuleJToken;
				PageControl.RenderUI();
				PageControl.Dock = DockStyle.Fill;
				contentPanel.Controls.Add(PageControl);
			}

			// The form is pushed even when Tag isn't a JToken, which keeps CloseUI's Pop paired
			// with this Push; the tree nodes' add dialogs take GUIStack.Peek() as their owner.
			GUIStack.Push(this);
		}


		/// <summary> 释放 </summary>
		public void CloseUI()
		{
			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}

			// GUIStack is nulled after popping, so a second CloseUI does not pop another entry.
			if (GUIStack != null)
			{
				GUIStack.Pop();
				GUIStack = null;
			}

			ServerClient = null;
		}



		/// <summary> 构造方法 </summary>
		public ProfiNetModule2UpdatePageForm()
		{
			InitializeComponent();
		}


		/// <summary> 事件-窗体被加载 </summary>
		private void ProfiNetModule2UpdatePageForm_Load(object sender, EventArgs e)
		{
			RenderUI();
		}


		/// <summary> 事件-窗体被关闭 </summary>
		private void ProfiNetModule2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			CloseUI();
		}


		/// <summary> 事件-对话框按钮被点击 </summary>
		private void okBtn_Click(object sender, EventArgs e)
		{
			// ShieldEvent stops a re-entrant click from starting a second update while this
			// handler or its update request is still running.
			if (ShieldEvent) { return; }
			ShieldEvent = true;

			// 检查数据
			JToken updateModuleParam = PageControl.Check();
			// Check returns null when the input isn't acceptable; the flag is then reset so the
			// user can correct the fields and press OK again.
			if (updateModuleParam != null)
			{
				// 调用异步任务模块
				log.Debug("调用异步任务模块修改PROFINET模块");
				// The request runs off the UI thread so the form stays responsive; the flag stays
				// set on this path, so further OK clicks are ignored until the form closes.
				new System.Threading.Thread(new System.Threading.ThreadStart(() =>
				{
					ServerClient.CreateRequest("/Actuator/ProfiNet/UpdateModule", updateModuleParam)
						.Success(obj =>
						{
							log.Debug("异步任务模块成功修改PROFINET模块");
						})
						.Error(ex =>
						{
							log.Error(ex, "异步任务模块未能成功修改PROFINET模块");
						})
						.Request();
					try
					{
						// Close has to run on the UI thread, hence Invoke; if the form was already
						// closed or disposed meanwhile, the resulting exceptions are swallowed.
						this.Invoke(new MethodInvoker(() =>
						{
							Close();
						}));
					}
					catch (ObjectDisposedException) { }
					catch (InvalidOperationException) { }
				})).Start();
			}
			else
			{
				ShieldEvent = false;
			}
		}


		/// <summary> 事件-取消按钮被点击 </summary>
		private void cancelBTn_Click(object sender, EventArgs e)
		{
			Close();
		}


		/// <summary> 释放资源 </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; the page control is released in
			// CloseUI.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary> 初始化组件 </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetModule2UpdatePageForm));
			centerTLP = new TableLayoutPanel();
			buttonTLP = new TableLayoutPanel();
			okBtn = new Button();
			cancelBTn = new Button();
			contentPanel = new Panel();
			centerTLP.SuspendLayout();
			buttonTLP.SuspendLayout();
			SuspendLayout();
			// 
			// centerTLP
			// 
			resources.ApplyResources(centerTLP, "centerTLP");
			centerTLP.Controls.Add(buttonTLP, 0, 1);
			centerTLP.Controls.Add(contentPanel, 0, 0);
			centerTLP.Name = "centerTLP";
			// 
			// buttonTLP
			// 
			resources.ApplyResources(buttonTLP, "buttonTLP");
			buttonTLP.Controls.Add(okBtn, 1, 0);
			buttonTLP.Controls.Add(cancelBTn, 3, 0);
			buttonTLP.Name = "buttonTLP";
			// 
			// okBtn
			// 
			resources.ApplyResources(okBtn, "okBtn");
			okBtn.Name = "okBtn";
			okBtn.UseVisualStyleBackColor = true;
			okBtn.Click += new EventHandler(okBtn_Click);
			// 
			// cancelBTn
			// 
			resources.ApplyResources(cancelBTn, "cancelBTn");
			cancelBTn.Name = "cancelBTn";
			cancelBTn.UseVisualStyleBackColor = true;
			cancelBTn.Click += new EventHandler(cancelBTn_Click);
			// 
			// contentPanel
			// 
			resources.ApplyResources(contentPanel, "contentPanel");
			contentPanel.Name = "contentPanel";
			// 
			// ProfiNetModule2UpdatePageForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(centerTLP);
			Name = "ProfiNetModule2UpdatePageForm";
			FormClosing += new FormClosingEventHandler(ProfiNetModule2UpdatePageForm_FormClosing);
			Load += new EventHandler(ProfiNetModule2UpdatePageForm_Load);
			centerTLP.ResumeLayout(false);
			buttonTLP.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}

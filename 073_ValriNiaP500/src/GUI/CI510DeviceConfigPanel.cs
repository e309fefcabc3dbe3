/*
 * Hosts five child configuration panels for one CI510 device in a scrolling flow panel, with OK
 * and Cancel buttons below. RenderUI hands the device JToken from Tag to the children (the ETH
 * panel gets only its ETHList array) and then renders each child; CloseUI forwards to the same
 * children. The children receive the same JToken instance that OK later sends. OK validates
 * through the children, posts that token to /Remoter/UpdateDevice on a worker thread, and closes
 * the top GUIStack form on the UI thread only on success. ShieldEvent is touched only on the UI
 * thread and ignores further OK or Cancel clicks while one is in progress.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
	/// <summary>
	/// 设备配置面板
	/// </summary>
	[AppUI(Name = "CI510DeviceConfigPanel", Type = typeof(CI510DeviceConfigPanel))]
	public class CI510DeviceConfigPanel : UserControl, IAppUI, ISytavikEditingForm
	{
		/// <summary>
		/// Shared by all instances; records each step of Check and the OK and Cancel handlers at
		/// debug level.
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;
		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		//私有：着色标记
		private bool ShieldEvent = false;
		#region 窗体设计器面板
		// 窗体设计器生成的代码
		private System.Windows.Forms.FlowLayoutPanel flowLP;
		private System.Windows.Forms.Panel btnPanel;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		// 语言配置GroupBox组
		private System.Windows.Forms.GroupBox languageGB;
		private LanguageConfigPanel deviceLanguageConfigPanel;
		// 显示配置GroupBox组
		private System.Windows.Forms.GroupBox deviceDisplayGB;
		private DisplayConfigPanel deviceDisplayConfigPanel;
		// ETH配置GroupBox组
		private System.Windows.Forms.GroupBox ethConfigGroupGB;
		private ETHConfigGroupPanel ethConfigGroupPanel;
		// 密码配置GroupBox组
		private System.Windows.Forms.GroupBox passwordGB;
		private PasswordConfigPanel passwordConfigPanel;
		// 通信配置GroupBox组
		private System.Windows.Forms.GroupBox communicationParametersGB;
		private CI510CommunicationParametersPanel cI510CommunicationParametersPanel;

		/// <summary>
		/// Never assigned in InitializeComponent, so Dispose only reaches base.Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		//依赖注入：设备语言配置组
		[AppInjection]
		public LanguageConfigPanel LanguageConfigPanel
		{
			// Returns the child panel that InitializeComponent created; the same instance receives
			// Tag and the RenderUI and CloseUI calls.
			get => deviceLanguageConfigPanel;
		}
		//依赖注入：设备显示配置组
		[AppInjection]
		public DisplayConfigPanel DisplayConfigPanel
		{
			get => deviceDisplayConfigPanel;
		}
		//依赖注入：ETH配置组
		[AppInjection]
		public ETHConfigGroupPanel ETHConfigGroupPanel
		{
			get => ethConfigGroupPanel;
		}
		//依赖注入：设密码配置组
		[AppInjection]
		public PasswordConfigPanel PasswordConfigPanel
		{
			get => passwordConfigPanel;
		}
		//依赖注入：CI510仪器配置参数组
		[AppInjection]
		public CI510CommunicationParametersPanel CI510CommunicationParametersPanel
		{
			get => cI510CommunicationParametersPanel;
		}
		#endregion

		//实现UI_Render接口
		public void RenderUI()
		{
			do
			{
				// When Tag is not a JToken, break skips all Tag assignments, but the RenderUI
				// calls below still run, so the children render from whatever Tag they already
				// had.
				if (!(this.Tag is JToken def))
					break;
				deviceLanguageConfigPanel.Tag = def;
				deviceDisplayConfigPanel.Tag = def;
				var ethArr = def["ETHList"] as JArray;
				if (ethArr != null && ethArr.Count > 0)
				{
					ethConfigGroupPanel.Tag = ethArr;
				}
				passwordConfigPanel.Tag = def;
				cI510CommunicationParametersPanel.Tag = def;
			} while (false);
			deviceLanguageConfigPanel.RenderUI();
			deviceDisplayConfigPanel.RenderUI();
			ethConfigGroupPanel.RenderUI();
			passwordConfigPanel.RenderUI();
			cI510CommunicationParametersPanel.RenderUI();
		}

		//实现UI_Close接口
		public void CloseUI()
		{
			// The injected services are released first; the children then close in the same order
			// RenderUI renders them.
			ServerClient = null;
			LanguageHelper = null;
			GUIStack = null;
			deviceLanguageConfigPanel.CloseUI();
			deviceDisplayConfigPanel.CloseUI();
			ethConfigGroupPanel.CloseUI();
			passwordConfigPanel.CloseUI();
			cI510CommunicationParametersPanel.CloseUI();
		}
		//构造函数
		public CI510DeviceConfigPanel()
		{
			InitializeComponent();
		}
		#region 滚动到目标面板
		//滚动到语言面板
		public void ScrollToLanguage()
		{
			// ScrollControlIntoView scrolls flowLP until the group box is visible; the other
			// Scroll methods do the same for their own group box.
			flowLP.ScrollControlIntoView(this.languageGB);
		}
		//滚动到显示面板
		public void ScrollToDisplay()
		{
			flowLP.ScrollControlIntoView(this.deviceDisplayGB);
		}
		//滚动到ETH面板
		public void ScrollToETHGroup()
		{
			flowLP.ScrollControlIntoView(this.ethConfigGroupGB);
		}
		//滚动到密码
		public void ScrollToPassword()
		{
			flowLP.ScrollControlIntoView(this.passwordGB);
		}
		//滚动到通信参数
		public void ScrollToCommunicationParameters()
		{
			flowLP.ScrollControlIntoView(this.communicationParametersGB);
		}
		#endregion

		// 实现ISytavikEditingForm接口
		// 该编辑窗体有改变时的行为	
		public void OnChanged()
		{
			// Nothing in this class disables okBtn again; its starting state comes from the
			// resource file.
			okBtn.Enabled = true;
		}

		/// <summary>
		/// 检查用户的输入是否合法
		/// </summary>
		/// <returns>
		/// 用户的输入是否合法
		/// </returns>
		private bool Check()
		{
			log.Debug("检查用户的输入是否合法...");
			// flag depends only on the password and communication panels; because of &&, the
			// communication check is skipped when the password check returns false.
			bool flag = false;
			//检查面板输入，合法返回值，非法异常
			deviceLanguageConfigPanel.Check();
			deviceDisplayConfigPanel.Check();
			ethConfigGroupPanel.Check();
			flag = passwordConfigPanel.Check() && cI510CommunicationParametersPanel.Check();
		
			log.Debug("检查完成");
			return flag;
		}

		//保存设备配置
		private void okBtn_Click(object sender, EventArgs e)
		{
			log.Debug("保存设备配置事件...");

			// A click while ShieldEvent is set, such as during a pending update, only writes the
			// log lines.
			if (!ShieldEvent)
			{
				ShieldEvent = true;

				// 获取设备JToken，并进行对用户输入的检查
				if (this.Tag is JToken deviceJToken && Check())
				{
					// 调用异步任务模块
					log.Debug("调用异步任务模块更新设备配置");
					// The request runs off the UI thread; updated becomes true only if the Success
					// callback ran before Request() returned, and the outcome is handed to the UI
					// thread through RootGUI.Invoke.
					var th = new Thread(() =>
					{
						bool updated = false;
						ServerClient.CreateRequest("/Remoter/UpdateDevice", deviceJToken)
							.Success(_ => { log.Debug("异步任务模块成功更新设备配置"); updated = true;})
							.Error(ex => { log.Error(ex, "异步任务模块未能成功更新设备配置");})
							.Request();
						// 关闭窗体: only when the request succeeded; a failure is shown and the form
						// stays open with the edits.
						GUIStack.RootGUI.Invoke(new MethodInvoker(() => 
						{ 
							// Ends the modal form on top of GUIStack at the moment the invoke runs
							// by its result (what Close does to a modal form): under Mono a Close
							// is lost while the task's modal page disables the form.
							var form = (Form)GUIStack.Peek();
							if (updated)
							{
								form.DialogResult = DialogResult.Cancel;
							}
							else
							{
								MessageBox.Show(form, LanguageHelper.Translate("${P500.UpdateDeviceError}"), LanguageHelper.Translate("${P500.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							// 取消着色: only once the request has ended, so a second OK sends nothing
							ShieldEvent = false;
						}));
					});
					// The handler returns at once, so the log line below is written before the
					// update completes.
					th.Start();
				}
				else
				{
					// 取消着色
					ShieldEvent = false;
				}
			}

			log.Debug("事件完成");
		}

		//取消保存设备配置
		private void cancelBtn_Click(object sender, EventArgs e)
		{
			log.Debug("取消保存设备配置事件...");

			// 着色
			if (!ShieldEvent)
			{
				// The flag is held only while Close runs, so a click raised during closing is
				// ignored.
				ShieldEvent = true;

                var dwf = this.ParentForm;
                dwf.Close();

				// 取消着色
				ShieldEvent = false;
			}

			log.Debug("事件完成");
		}

		#region 窗体设计器生成的代码

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI510DeviceConfigPanel));
			this.flowLP = new System.Windows.Forms.FlowLayoutPanel();
			this.languageGB = new System.Windows.Forms.GroupBox();
			this.deviceLanguageConfigPanel = new ValriNia.P500.GUI.LanguageConfigPanel();
			this.deviceDisplayGB = new System.Windows.Forms.GroupBox();
			this.deviceDisplayConfigPanel = new ValriNia.P500.GUI.DisplayConfigPanel();
			this.ethConfigGroupGB = new System.Windows.Forms.GroupBox();
			this.ethConfigGroupPanel = new ValriNia.P500.GUI.ETHConfigGroupPanel();
			this.passwordGB = new System.Windows.Forms.GroupBox();
			this.passwordConfigPanel = new ValriNia.P500.GUI.PasswordConfigPanel();
			this.communicationParametersGB = new System.Windows.Forms.GroupBox();
			this.cI510CommunicationParametersPanel = new ValriNia.P500.GUI.CI510CommunicationParametersPanel();
			this.btnPanel = new System.Windows.Forms.Panel();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.flowLP.SuspendLayout();
			this.languageGB.SuspendLayout();
			this.deviceDisplayGB.SuspendLayout();
			this.ethConfigGroupGB.SuspendLayout();
			this.passwordGB.SuspendLayout();
			this.communicationParametersGB.SuspendLayout();
			this.btnPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLP
			// 
			resources.ApplyResources(this.flowLP, "flowLP");
			this.flowLP.Controls.Add(this.languageGB);
			this.flowLP.Controls.Add(this.deviceDisplayGB);
			this.flowLP.Controls.Add(this.ethConfigGroupGB);
			this.flowLP.Controls.Add(this.passwordGB);
			this.flowLP.Controls.Add(this.communicationParametersGB);
			this.flowLP.Name = "flowLP";
			// 
			// languageGB
			// 
			resources.ApplyResources(this.languageGB, "languageGB");
			this.languageGB.Controls.Add(this.deviceLanguageConfigPanel);
			this.languageGB.Name = "languageGB";
			this.languageGB.TabStop = false;
			// 
			// deviceLanguageConfigPanel
			// 
			resources.ApplyResources(this.deviceLanguageConfigPanel, "deviceLanguageConfigPanel");
			this.deviceLanguageConfigPanel.Name = "deviceLanguageConfigPanel";
			// 
			// deviceDisplayGB
			// 
			resources.ApplyResources(this.deviceDisplayGB, "deviceDisplayGB");
			this.deviceDisplayGB.Controls.Add(this.deviceDisplayConfigPanel);
			this.deviceDisplayGB.Name = "deviceDisplayGB";
			this.deviceDisplayGB.TabStop = false;
			// 
			// deviceDisplayConfigPanel
			// 
			resources.ApplyResources(this.deviceDisplayConfigPanel, "deviceDisplayConfigPanel");
			this.deviceDisplayConfigPanel.Name = "deviceDisplayConfigPanel";
			// 
			// ethConfigGroupGB
			// 
			resources.ApplyResources(this.ethConfigGroupGB, "ethConfigGroupGB");
			this.ethConfigGroupGB.Controls.Add(this.ethConfigGroupPanel);
			this.ethConfigGroupGB.Name = "ethConfigGroupGB";
			this.ethConfigGroupGB.TabStop = false;
			// 
			// ethConfigGroupPanel
			// 
			resources.ApplyResources(this.ethConfigGroupPanel, "ethConfigGroupPanel");
			this.ethConfigGroupPanel.Name = "ethConfigGroupPanel";
			// 
			// passwordGB
			// 
			resources.ApplyResources(this.passwordGB, "passwordGB");
			this.passwordGB.Controls.Add(this.passwordConfigPanel);
			this.passwordGB.Name = "passwordGB";
			this.passwordGB.TabStop = false;
			// 
			// passwordConfigPanel
			// 
			resources.ApplyResources(this.passwordConfigPanel, "passwordConfigPanel");
			this.passwordConfigPanel.Name = "passwordConfigPanel";
			// 
			// communicationParametersGB
			// 
			resources.ApplyResources(this.communicationParametersGB, "communicationParametersGB");
			this.communicationParametersGB.Controls.Add(this.cI510CommunicationParametersPanel);
			this.communicationParametersGB.Name = "communicationParametersGB";
			this.communicationParametersGB.TabStop = false;
			// 
			// cI510CommunicationParametersPanel
			// 
			resources.ApplyResources(this.cI510CommunicationParametersPanel, "cI510CommunicationParametersPanel");
			this.cI510CommunicationParametersPanel.Name = "cI510CommunicationParametersPanel";
			// 
			// btnPanel
			// 
			resources.ApplyResources(this.btnPanel, "btnPanel");
			this.btnPanel.Controls.Add(this.okBtn);
			this.btnPanel.Controls.Add(this.cancelBtn);
			this.btnPanel.Name = "btnPanel";
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.Name = "okBtn";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.flowLP);
			this.Controls.Add(this.btnPanel);
			this.Name = "CI510DeviceConfigPanel";
			this.flowLP.ResumeLayout(false);
			this.languageGB.ResumeLayout(false);
			this.deviceDisplayGB.ResumeLayout(false);
			this.ethConfigGroupGB.ResumeLayout(false);
			this.passwordGB.ResumeLayout(false);
			this.communicationParametersGB.ResumeLayout(false);
			this.btnPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}

/*
 * Lets the user enter an activation code for the device in Tag and sends it to /Remoter/ActiveVPN
 * on a worker thread. actBtn_Click reads NetworkCardId and IPAddress from the device, asks Check
 * for the trimmed code only when both are non-empty, and posts all three values as a new JObject.
 * Check shows a modal error box over the top GUIStack form when the code is blank. RenderUI does
 * nothing; CloseUI releases the injected services.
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
	public class VPNManagePanel : UserControl, IAppUI
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;
		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		//私有：着色标记
		private bool ShieldEvent = false;

		private System.Windows.Forms.Label infoLB;
		private System.Windows.Forms.TextBox actCodeTB;
		private System.Windows.Forms.Button actBtn;

		private System.ComponentModel.IContainer components = null;

		//构造函数
		public VPNManagePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 检查用户的输入是否正确
		/// </summary>
		/// <returns>
		/// 用户输入的激活码，输入为空时为 null
		/// </returns>
		private string Check()
		{
			log.Debug("检查用户的输入是否正确...");
			// Stays null unless the trimmed text is non-empty; for example, "   " trims to "" and
			// the method returns null after the error box.
			string text = null;
			// 获取文本框1内容
			string text1 = actCodeTB.Text.Trim();

			//检查文本框1
			if(string.IsNullOrEmpty(text1))
			{
				string caption = LanguageHelper.Translate("${P500.MessageType.Error}");
				string message = LanguageHelper.Translate("${P500.VPN.ActivationCodeNULL}");
				// The top GUIStack entry owns the box, so the box is modal to that form.
				var dct = GUIStack.Peek();
				// 构造为模态对话框
				MessageBox.Show(dct, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);					
			}
            else
            {
				text = text1;
			}
            log.Debug("检查完成");
			return text;
		}

		//激活设备VPN
		private void actBtn_Click(object sender, EventArgs e)
		{
			log.Debug("设备VPN激活事件...");

			// 着色
			if(!ShieldEvent)
			{
				ShieldEvent = true;
				// 获取Device
				if (this.Tag is JToken def)
				{
					string networkCardId = def.Value<string>("NetworkCardId");
					string ipAddress = def.Value<string>("IPAddress");
					// 进行对用户输入的检查
					string actCode = null;
					// If either value is missing or empty, Check is skipped, no message is shown
					// and nothing is sent.
					if (!string.IsNullOrEmpty(networkCardId) && !string.IsNullOrEmpty(ipAddress))
					{
						actCode = Check();
					}
					if (!string.IsNullOrEmpty(actCode))
					{
						// 调用异步任务模块
						log.Debug("调用异步任务模块激活设备VPN");
						// A new JObject is built, so the device token in Tag is not changed.
						JToken param = new JObject();
						param["NetworkCardId"] = networkCardId;
						param["IPAddress"] = ipAddress;
						param["ActivationCode"] = actCode;
						var th = new Thread(() =>
						{
							ServerClient.CreateRequest("/Remoter/ActiveVPN", param)
								.Success(_ => { log.Debug("异步任务模块成功激活设备VPN"); })
								.Error(ex => { log.Error(ex, "异步任务模块未能成功激活设备VPN"); })
								.Request();
						});
						// The handler returns once the thread starts, and the outcome is only
						// logged; ShieldEvent is cleared right away, so it covers only this
						// synchronous part.
						th.Start();
					}
				}
				// 取消着色
				ShieldEvent = false;
			}
			log.Debug("事件完成");
		}

		// 窗体设计器生成的代码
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VPNManagePanel));
			this.infoLB = new System.Windows.Forms.Label();
			this.actCodeTB = new System.Windows.Forms.TextBox();
			this.actBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// infoLB
			// 
			resources.ApplyResources(this.infoLB, "infoLB");
			this.infoLB.Name = "infoLB";
			// 
			// actCodeTB
			// 
			resources.ApplyResources(this.actCodeTB, "actCodeTB");
			this.actCodeTB.Name = "actCodeTB";
			// 
			// actBtn
			// 
			resources.ApplyResources(this.actBtn, "actBtn");
			this.actBtn.Name = "actBtn";
			this.actBtn.UseVisualStyleBackColor = true;
			this.actBtn.Click += new System.EventHandler(this.actBtn_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.actBtn);
			this.Controls.Add(this.actCodeTB);
			this.Controls.Add(this.infoLB);
			this.Name = "VPNManagePanel";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

		//实现UI_Render接口
		public void RenderUI()
		{}

		//实现UI_Close接口
		public void CloseUI()
		{
			ServerClient = null;
			LanguageHelper = null;
			GUIStack = null;			
		}

    }
}

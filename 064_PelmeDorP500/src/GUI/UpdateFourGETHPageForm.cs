/*
 * Dialog that hosts UpdateFourETHPageControl and sends its edited settings to the event server.
 * RenderUI puts the control into markPanel with the Tag token and pushes the form on the GUI
 * stack. CloseUI, run from FormClosing, releases the control and pops the stack, so each shown
 * form pushes and pops once.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
	[AppUI(Name = nameof(UpdateFourGETHPageForm), Type = typeof(UpdateFourGETHPageForm))]
	public partial class UpdateFourGETHPageForm : Form, IAppUI
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource(nameof(GUIStack))]
		public IGUIStack GUIStack;

		[AppResource(nameof(UpdateFourETHPageControl))]
		public UpdateFourETHPageControl PageControl;

		private bool ShieldEvent = false;

		public UpdateFourGETHPageForm()
		{
			InitializeComponent();
		}

		public void RenderUI()
		{
			JToken data = this.Tag as JToken;
			if (data != null)
			{
				PageControl.Tag  = data;
				PageControl.Dock = DockStyle.Fill;
				markPanel.Controls.Add(PageControl);
			}
			// The push happens even without a Tag token, which keeps it paired with the Pop in
			// CloseUI.
			GUIStack.Push(this);
		}

		public void CloseUI()
		{
			PageControl.CloseUI();
			PageControl = null;
			GUIStack.Pop();
			GUIStack = null;
			ServerClient = null;
		}

		#region 界面事件

		private void UpdateFourGETHPageForm_Load(object sender, EventArgs e)
		{
			RenderUI();
		}

		private void UpdateFourGETHPageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			CloseUI();
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			log.Debug("修改4G网络端口的按钮点击事件...");
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				// Check shows its own warning and returns null on empty input, in which case no
				// request is made.
				JToken param = PageControl.Check();
				if (param != null)
				{
					log.Debug("调用数据库模块修改4G网络端口");
					ServerClient.CreateRequest("/ETH/UpdatePort2", param)
								.Success((_) =>
								{
									log.Debug("数据库模块成功修改4G网络端口");
									// Closes only once the save has succeeded.
									this.Close();
								}).Error((ex) =>
								{
									log.Error(ex, "数据库模块未能成功修改4G网络端口");
									MessageBox.Show(this, "修改4G网络端口失败");
								}).Request();
				}
				ShieldEvent = false;
			}
			log.Debug("修改完成");
		}

		#endregion
	}
}

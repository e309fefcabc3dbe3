/*
 * Edits three integer settings, Time, Intvl and Probes, taken from the JToken in the control's
 * Tag. It is hosted by UpdateFourGETHPageForm, which sets Tag before Load and calls Check on OK.
 * RenderUI fills the boxes from the token, and Check validates them and writes the values back
 * into that same token.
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
	/// <summary>
	/// 修改4G网络端口的控件类
	/// </summary>
	[AppUI(Name = nameof(UpdateFourETHPageControl), Type = typeof(UpdateFourETHPageControl))]
	public partial class UpdateFourETHPageControl : UserControl, IAppUI
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource(nameof(LanguageHelper))]
		public ILanguageHelper LanguageHelper;

		[AppResource(nameof(GUIStack))]
		public IGUIStack GUIStack;

		public UpdateFourETHPageControl()
		{
			InitializeComponent();
		}

		public void RenderUI()
		{
			JToken data = this.Tag as JToken;
			if (data != null)
			{
				string time = data.Value<string>("Time");
				string intvl = data.Value<string>("Intvl");
				string probes = data.Value<string>("Probes");
				timeTB.Text   = time;
				intvlTB.Text  = intvl;
				probesTB.Text = probes;
			}
		}

		public void CloseUI()
		{
			ServerClient = null;
			LanguageHelper = null;
			GUIStack = null;
		}

		/// <summary>
		/// The checks run in the order Time, Intvl, Probes, and the first empty one sets the
		/// message. With Time "30" and Intvl blank, the Intvl message is shown and null is
		/// returned. Trim makes whitespace-only input count as empty.
		/// </summary>
		public JToken Check()
		{
			log.Debug("检查用户输入是否合法...");
			string TimeNullMessage = LanguageHelper.Translate(@"${P500.CPU.GUI.ETH.4G.TimeNULL}");
			string IntvlNullMessage = LanguageHelper.Translate(@"${P500.CPU.GUI.ETH.4G.IntvlNULL}");
			string ProbesNullMessage = LanguageHelper.Translate(@"${P500.CPU.GUI.ETH.4G.ProbesNULL}");
			string WarningMessageType = LanguageHelper.Translate(@"${P500.CPU.MessageType.Warning}");

			JToken param = null;
			string err = null;
			string time = timeTB.Text.Trim();
			string intvl = intvlTB.Text.Trim();
			string probes = probesTB.Text.Trim();

			if (string.IsNullOrEmpty(time))
			{
				err = TimeNullMessage;
			}
			else if (string.IsNullOrEmpty(intvl))
			{
				err = IntvlNullMessage;
			}
			else if (string.IsNullOrEmpty(probes))
			{
				err = ProbesNullMessage;
			}
			else
			{
				int timeValue = int.Parse(time);
				int intvlValue = int.Parse(intvl);
				int probesValue = int.Parse(probes);
				// The returned token is the Tag object itself, updated in place; if Tag is not a
				// JToken, null is returned with no message.
				param = this.Tag as JToken;
				if (param != null)
				{
					param["Time"]   = timeValue.ToString();
					param["Intvl"]  = intvl.ToString();
					param["Probes"] = probes.ToString();
				}
			}
			log.Debug("检查完成");

			if (!string.IsNullOrEmpty(err))
			{
				// Peek gives the top of the GUI stack, which the hosting form pushes in its
				// RenderUI, so the message box is owned by that form.
				MessageBox.Show(GUIStack.Peek(), err, WarningMessageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			else
			{
				return param;
			}
		}

		#region 界面事件
		private void UpdateFourETHPageControl_Load(object sender, EventArgs e)
		{
			RenderUI();
		}

		#endregion
	}
}

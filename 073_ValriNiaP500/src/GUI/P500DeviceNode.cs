/*
 * Provides a tree node for a P500 device whose Tag holds the device's JSON, with a one-item
 * context menu and a double-click action. Both the Blink item and double-click read NetworkCardId
 * and IPAddress from the Tag and send a request through ServerClient on a new thread. A GetDevice
 * result is shown in a modal detail form chosen by DeviceType, back on the GUI thread. CloseUI,
 * also run by Dispose, empties the menu and drops the service references.
 */
using System;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using System.Threading;
using ValriNia.P500.XML;

namespace ValriNia.P500.GUI
{
	[AppUI(Name = "P500DeviceNode", Type = typeof(P500DeviceNode))]
	public class P500DeviceNode : BaseTDN, ITDN, IDisposable, IAppUI
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IAppSession AppSession;

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		/// <summary>
		/// Re-entry guard for the two click handlers. It is set and cleared within one synchronous
		/// call, so it covers only the work before the thread starts; the request itself runs after
		/// the flag is already false.
		/// </summary>
		private Boolean ShieldEvent = false;

		[AppResource("LOCXmlReader")]
		public ILOCXmlReader LOCXmlReader;

		public void RenderUI()
		{
			// The node is made on the scan's receive thread: its menu is made on the GUI thread, which measures and shows it.
			if (GUIStack.RootGUI.InvokeRequired) { GUIStack.RootGUI.Invoke(new MethodInvoker(RenderUI)); return; }
			this.ContextMenuStrip = new ContextMenuStrip();

			//闪烁按钮
			var blinkTxt = LanguageHelper.Translate("${P500.Button.Blink}");
			var blinkBtn = new ToolStripMenuItem();
			blinkBtn.Name = "P500.Button.Blink";
			blinkBtn.Text = blinkTxt;
			blinkBtn.Click += BlinkButton_Click;

			this.ContextMenuStrip.Items.Add(blinkBtn);
		}

		public void CloseUI()
		{
			// Dispose also ends here. Afterwards the service fields are null: OnDoubleClick's
			// thread works from copies taken before it started, while BlinkButton_Click's thread
			// reads ServerClient from the field.
			this.ContextMenuStrip.Items.Clear();
			this.ContextMenuStrip = null;
			this.AppSession = null;
			this.ServerClient = null;
			this.LanguageHelper = null;
			this.GUIStack = null;
		}

		public override void OnDoubleClick()
		{
			if(!ShieldEvent)
			{
				ShieldEvent = true;
				JToken deviceJToken = this.Tag as JToken;
				if(deviceJToken != null)
				{
					String deviceType = deviceJToken.Value<String>("DeviceType");
					String networkCardId = deviceJToken.Value<String>("NetworkCardId");
					String ipAddress = deviceJToken.Value<String>("IPAddress");
					//调用远程任务模块
					log.Debug("调用远程任务模块获取设备");
					JToken deviceDetailJToken = null;
					JToken getDeviceParam = new JObject();
					getDeviceParam["NetworkCardId"] = networkCardId;
					getDeviceParam["IPAddress"] = ipAddress;
					getDeviceParam["DeviceType"] = deviceType;
					// Copies taken on the calling thread, so the worker keeps its own references
					// even if CloseUI later nulls the fields.
					IAppSession appSession = AppSession;
					IEventServerClient serverClient = ServerClient;
					TorvoLin.IGUIStack guiStack = GUIStack;
					Thread thread = new Thread(() => {
						serverClient.CreateRequest("/Remoter/GetDevice", getDeviceParam).Success((Object deviceObject) =>
						{
							log.Debug("远程任务模块成功获取设备");
							deviceDetailJToken = deviceObject as JToken;
						}).Error((Exception ex) =>
						{
							log.Error(ex, "远程任务模块未能成功获取设备");
						}).Request();
						// deviceDetailJToken is read only after Request() returns, so the form
						// opens only if the Success callback has set it by then; on error it stays
						// null and nothing is shown.
						if(deviceDetailJToken != null)
						{
							// The detail token gets IsHost copied from the node's own Tag, because
							// the GetDevice request does not carry it.
							deviceDetailJToken["IsHost"] = deviceJToken.Value<Boolean>("IsHost");
							// Forms are created and shown on the GUI thread, so the dialog is
							// posted there with BeginInvoke and the worker thread ends without
							// waiting for it.
							guiStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
								Application.DoEvents();
								Form deviceDetailForm = null;
								// Only CI510 and PU510 map to a form bean; any other DeviceType
								// leaves deviceDetailForm null and nothing opens.
								if(deviceType == "CI510")
								{
									//获取弹出窗口的柄
									deviceDetailForm = appSession.GetAppBean("CI510DeviceDetailForm").GetValue<CI510DeviceDetailForm>();
								}
								else if(deviceType == "PU510")
								{
									deviceDetailForm = appSession.GetAppBean("DeviceDetailForm").GetValue<DeviceDetailForm>();
								}
								else
								{
									//其他设备
								}
								if(deviceDetailForm != null)
								{
									deviceDetailForm.Tag = deviceDetailJToken;
									// The detail travels in the form's Tag; ShowDialog is modal
									// with the top of GUIStack as owner.
									deviceDetailForm.ShowDialog(guiStack.Peek());
								}
							}));
						}
					});
					thread.Start();
				}
				ShieldEvent = false;
			}
		}

		public override void Dispose()
		{
			this.CloseUI();
		}

		private void BlinkButton_Click(object sender, EventArgs e)
		{
			log.Debug("闪烁按钮点击事件...");
			if(!ShieldEvent)
			{
				ShieldEvent = true;
				JToken deviceJToken = this.Tag as JToken;
				if(deviceJToken != null)
				{
					String networkCardId = deviceJToken.Value<String>("NetworkCardId");
					String ipAddress = deviceJToken.Value<String>("IPAddress");
					//调用异步任务模块
					log.Debug("调用异步任务模块使设备闪烁");
					JToken blinkDeviceParam = new JObject();
					blinkDeviceParam["NetworkCardId"] = networkCardId;
					blinkDeviceParam["IPAddress"] = ipAddress;
					Thread thread = new Thread(() => {
						ServerClient.CreateRequest("/Remoter/BlinkDevice", blinkDeviceParam).Success((Object _) =>
						{
							log.Debug("异步任务模块成功使设备闪烁");
						}).Error((Exception ex) =>
						{
							log.Error(ex, "异步任务模块未能成功使设备闪烁");
						}).Request();
					});
					thread.Start();
				}
				ShieldEvent = false;
			}
			log.Debug("事件完成");
		}
	}
}

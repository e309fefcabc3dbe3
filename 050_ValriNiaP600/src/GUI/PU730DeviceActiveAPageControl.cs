/*
 * Shows a remote device's activation status and lets the user submit an activation code for it.
 * RenderUI and the OK button handler both read an IPAddress from the control's Tag (a JToken),
 * call the server client on a background thread, and hand the result to RenderStatus on the root
 * GUI's thread through BeginInvoke. The translated texts that RenderStatus and the OK handler use
 * are loaded by RenderUI's worker thread, so RenderUI must run first. CloseUI releases the three
 * injected resources.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace ValriNia.P600.GUI
{
	[AppUI(Name = "PU730DeviceActiveAPageControl", Type = typeof(PU730DeviceActiveAPageControl))]
	public partial class PU730DeviceActiveAPageControl : UserControl,IAppUI,IAppUIRender,IAppUICloser
    {
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		public PU730DeviceActiveAPageControl()
		{
			InitializeComponent();
			
		}
		
		/// <summary>
		/// These resources are used without null checks, so they must be set before RenderUI or a
		/// button click; CloseUI sets them back to null.
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;
		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;
		
		public void RenderUI()
		{
			ShieldEvent = true;
			// Nothing is requested unless Tag is a JToken carrying a non-empty IPAddress.
			if (Tag is JToken param)
			{
				string ipAddress = param.Value<string>("IPAddress");
				if (!string.IsNullOrEmpty(ipAddress))
				{
					new Thread(()=>
					           {
					           	log.Debug("调用远程模块获取设备的激活状态");
								JToken statusJToken = null;      //返回的本模块的设备状态
					           	JToken arg = new JObject();
					           	arg["IPAddress"] = ipAddress;
					           	arg["ShowUI"] = true;
					           	// statusJToken is read only after Request() returns, so a status
					           	// is shown only if the Success callback has run by then; on Error
					           	// it stays null and RenderStatus shows the disabled state.
					           	ServerClient.CreateRequest(
											"/Remoter/Device/Active/PU730/GetStatus",
											arg) 
											.Success(delegate (object statusObject) 
											{
												log.Debug("远程模块成功获取设备的激活状态");
												statusJToken = statusObject as JToken;
											}) 
											.Error(delegate (Exception ex) 
											{
												log.Error(ex, "远程模块未能成功获取设备的激活状态");
											})
											.Request();
												
											// Texts are translated on the worker thread before
											// RenderStatus is queued, so they are set by the time
											// RenderStatus reads them.
											DaysText = LanguageHelper.Translate("${P600.Time.Days}");
											HoursText = LanguageHelper.Translate("${P600.Time.Hours}");
											MinutesText = LanguageHelper.Translate("${P600.Time.Minutes}");
											SecondsText = LanguageHelper.Translate("${P600.Time.Seconds}");
											TrialText = LanguageHelper.Translate("${P600.GUI.Device.Active.Trial}");
											ActivateText = LanguageHelper.Translate("${P600.GUI.Device.Active.Activate}");
											OverdueText = LanguageHelper.Translate("${P600.GUI.Device.Active.Overdue}");
											PerpetualText = LanguageHelper.Translate("${P600.GUI.Device.Active.Perpetual}");
											DisableText = LanguageHelper.Translate("${P600.GUI.Device.Active.Disable}");
											ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
											CodeNULLText = LanguageHelper.Translate("${P600.GUI.Device.Active.CodeNULL}");
											// RenderStatus writes to controls, so it is queued
											// onto the thread that owns the root GUI.
											GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate{
												RenderStatus(statusJToken);	
											});
					           }).Start();
				}
			}
			// Reset as soon as the thread starts, so the flag covers only the synchronous setup
			// and not the remote call.
			ShieldEvent = false;
		}
		
		private bool ShieldEvent;
		private string DaysText,HoursText,MinutesText,SecondsText,TrialText,ActivateText,
					   OverdueText,PerpetualText,DisableText,ErrorText,CodeNULLText;
		private void RenderStatus(JToken param)
		{
			// A null result clears all times, shows the disabled text and disables the OK button.
			if (param == null)
			{
				statusTB.Text = DisableText;
				activeTimeTB.Text = null;
				expirationTimeTB.Text = null;
				remainingTimeTB.Text = null;
				okBtn.Enabled = false;
			}
			else
			{
				string status = param.Value<string>("Status");
				string statusText = null;
				// Any status other than the four listed, including "Unenabled" or a missing value,
				// shows the disabled text.
				switch (status)
				{
					case "Trial":
						statusText = TrialText;

						break;
					case "Activate":
						statusText = ActivateText;
						break;
					case "Overdue":
						statusText = OverdueText;
						break;
					case "Perpetual":
						statusText = PerpetualText;
						break;
					default:
						statusText = DisableText;
						break;
				}
				string activeTimeString,expirationTimeString,remainingTimeString;
				statusTB.Text = statusText;
				// Only the literal "Unenabled" clears the times; other unknown statuses still
				// parse them.
				if (status == "Unenabled")
				{
					activeTimeTB.Text = null;
					expirationTimeTB.Text = null;
					remainingTimeTB.Text = null;
				}
				else
				{
					long atLong = param.Value<long>("ActiveTime");
					// ActiveTime and ExpirationTime are decoded with DateTime.FromBinary, so the
					// sender must encode them with DateTime.ToBinary.
					DateTime atDateTime = DateTime.FromBinary(atLong);
					activeTimeString = atDateTime.ToString(@"yyyy-MM-dd HH:mm:ss");
					activeTimeTB.Text = activeTimeString;
					long etLong = param.Value<long>("ExpirationTime");
					DateTime etDateTime = DateTime.FromBinary(etLong);
					expirationTimeString = etDateTime.ToString(@"yyyy-MM-dd HH:mm:ss");
					expirationTimeTB.Text = expirationTimeString;
					long rtLong = param.Value<long>("RemainingTime");
					// RemainingTime is a tick count; for example 900000000000 ticks is 25 hours
					// and renders as 1, DaysText, 1, HoursText, 0, MinutesText, 0, SecondsText
					// with no separators.
					TimeSpan rtTime = new TimeSpan(rtLong);
					System.Text.StringBuilder rtsb = new System.Text.StringBuilder();
					rtsb.Append(rtTime.Days.ToString());
					rtsb.Append(DaysText);
					rtsb.Append(rtTime.Hours.ToString());
					rtsb.Append(HoursText);
					rtsb.Append(rtTime.Minutes.ToString());
					rtsb.Append(MinutesText);
					rtsb.Append(rtTime.Seconds.ToString());
					rtsb.Append(SecondsText);
					remainingTimeString = rtsb.ToString();
					remainingTimeTB.Text = remainingTimeString;
				}
			}
		}
		
		void okBtn_Click(object sender, EventArgs e)
		{
			// Ignores the click while ShieldEvent is set by RenderUI or by a click already in its
			// setup.
			if(!ShieldEvent)
			{
				ShieldEvent = true;
				if (Tag is JToken param)
				{
					string ipAddress = param.Value<string>("IPAddress");
					if (!string.IsNullOrEmpty(ipAddress))
					{
						string code = codeTB.Text.Trim();
						// A blank or whitespace-only code shows an error box over the top GUI and
						// sends no request.
						if (string.IsNullOrEmpty(code))
						{
							MessageBox.Show(GUIStack.Peek(), 
						               		CodeNULLText,
										 	ErrorText, 
											MessageBoxButtons.OK, 
											MessageBoxIcon.Error);
						}
						else
						{
							new Thread(()=>
						           {
						           	log.Debug("调用远程任务模块激活设备");
						           	JToken statusJToken = null;
						           	JToken arg = new JObject();
						           	arg["IPAddress"] = ipAddress;
						           	arg["Code"] = code;
						           	ServerClient.CreateRequest(
																		"/Remoter/Device/PU730/Activate",
																		arg)
																		.Success(delegate(object statusObject)
																	         {
																	         	log.Debug("远程任务模块成功激活设备");
																	         	statusJToken = statusObject as JToken;
																	         })
																		.Error(delegate(Exception ex)
																	         {
																	         	log.Error(ex, "远程任务模块未能成功激活设备");
																	         })
																		.Request();
													// On failure statusJToken is null, so the page
													// switches to the disabled state and the OK button
													// is disabled.
													GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate{
														RenderStatus(statusJToken);
													});
													
						           }).Start();
						}
					}
				}
				ShieldEvent = false;
			}
		}
		
		public void CloseUI()
		{
			ServerClient = null;
			LanguageHelper = null;
			GUIStack = null;
		}
	}
}

/*
 * Waiting-box form for the device-activation remote task: it shows the translated activation
 * prompt, and its ITTUI members map one to one onto the inherited task, cancel, timeout and error
 * members.
 */
using System;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P700.Remoter
{
	public class DeviceActivationRemoteTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, ITTUI, ILoggerGUI
	{
		public DeviceActivationRemoteTaskPage()
		{
			// The prompt text comes from the LanguageHelper service by key and is set between
			// suspending and resuming layout.
			SuspendLayout();
			String prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ActivatingDevice}");
			this.Prompt = prompt;
			ResumeLayout(true);
		}
		#region ITTUI 成员

		object ITTUI.Task
		{
			get
			{
				return this.Task;
			}
			set
			{
				this.Task = value;
			}
		}

		/// <summary>
		/// Interface name CanCancle maps onto the base CanCancel.
		/// </summary>
		bool ITTUI.CanCancle { get => CanCancel; set => CanCancel = value; }
		void ITTUI.OnTimeout(object param) => OnTimeout(param);
		void ITTUI.OnError(object param) => OnError(param);
		#endregion
	}
}

/*
 * Progress form for fetching a device log: unlike the waiting-box pages it derives from
 * ProgressTaskForm, sets a translated prompt, and routes ITTUI task, cancel, timeout and error
 * members to that base.
 */
using System;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P700.Remoter
{
	public class GetDeviceLogRemoteTaskPage : ProgressTaskForm, ITTUI, ILoggerGUI
	{
		public GetDeviceLogRemoteTaskPage()
		{
			SuspendLayout();
			String prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.GettingDeviceLog}");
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
		/// Full-bodied property with the same effect as the short forms elsewhere: CanCancle maps
		/// onto CanCancel.
		/// </summary>
		bool ITTUI.CanCancle
		{
			get
			{
				return this.CanCancel;
			}
			set
			{
				this.CanCancel = value;
			}
		}

		void ITTUI.OnTimeout(object param) => OnTimeout(param);
		void ITTUI.OnError(object param) => OnError(param);
		#endregion
	}
}

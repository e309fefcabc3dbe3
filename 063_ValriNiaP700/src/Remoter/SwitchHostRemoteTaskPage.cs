using System;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P700.Remoter
{
	/// <summary>
	/// Waiting dialog shown during host switchover.
	/// </summary>
	public class SwitchHostRemoteTaskPage : WaitingBoxForm, ITTUI, ILoggerGUI
	{
		public SwitchHostRemoteTaskPage()
		{
			SuspendLayout();
			String prompt = TAppManager.TApp.LanguageHelper.Translate("${P700.Device.SwitchHost}");
			this.Prompt = prompt;
			ResumeLayout(true);
		}
		#region ITTUI 成员

		/// <summary>
		/// Forwards to the base form's Task so the framework and dialog share one task.
		/// </summary>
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

		#endregion
	}
}

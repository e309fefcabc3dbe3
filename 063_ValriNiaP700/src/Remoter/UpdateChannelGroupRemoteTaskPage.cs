/*
 * Wait form for writing a channel-group configuration: it takes a translated prompt and hands the
 * ITTUI task, cancel, timeout and error members to the WaitTaskForm base.
 */
using System;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using Mimevan.Tools.UI.Local;


namespace ValriNia.P700.Remoter
{
	public class UpdateChannelGroupRemoteTaskPage : WaitTaskForm, ITTUI, ILoggerGUI
	{
		public UpdateChannelGroupRemoteTaskPage()
		{
			SuspendLayout();
			String prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.UpdateIO}");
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
		/// CanCancle on the interface reads and writes the base CanCancel.
		/// </summary>
		bool ITTUI.CanCancle { get => CanCancel; set => CanCancel = value; }
		void ITTUI.OnTimeout(object param) => OnTimeout(param);
		void ITTUI.OnError(object param) => OnError(param);
		#endregion
	}
}

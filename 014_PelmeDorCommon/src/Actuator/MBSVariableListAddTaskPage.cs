/*
 * Defines two waiting-box forms that differ only in their prompt. One translates the
 * MBS.Actuator.AddVariableList key and the other translates MBS.Actuator.AddVariable. Each
 * constructor suspends layout, assigns the translated text to Prompt, and resumes layout with a
 * forced layout pass, so that the prompt change is laid out once. Neither form adds any other
 * behaviour to WaitingBoxForm.
 */
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.UI.Local;
	using TorvoLin;
	using TorvoLin.Common.TATK;
	using static TorvoLin.Common.TATK.TATKConfiguration;

	public class MBSVariableListAddTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableListAddTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.AddVariableList}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
	public class MBSVariableAddTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableAddTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.AddVariable}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

/*
 * Defines two waiting-box forms that differ only in their prompt. One translates the
 * MBS.Actuator.DeleteVariable key and the other translates MBS.Actuator.DeleteVariableList. Each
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

	public class MBSVariableDeleteTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableDeleteTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.DeleteVariable}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}

	public class MBSVariableListDeleteTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableListDeleteTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.DeleteVariableList}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

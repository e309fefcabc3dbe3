/*
 * Defines two waiting-box forms that differ only in their prompt. One translates the
 * MBS.Actuator.UpdateVariableList key and the other translates MBS.Actuator.UpdateVariable. Each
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

	public class MBSVariableListUpdateTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableListUpdateTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.UpdateVariableList}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
	public class MBSVariableUpdateTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public MBSVariableUpdateTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.UpdateVariable}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

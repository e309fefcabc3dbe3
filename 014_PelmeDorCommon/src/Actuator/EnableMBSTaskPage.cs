/*
 * Defines a waiting-box form that acts as the enable-MBS task page. Its constructor suspends
 * layout, sets Prompt to the text translated from the MBS.Actuator.Enable key, and then resumes
 * layout with a forced layout pass.
 */
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.UI.Local;
	using TorvoLin;
	using TorvoLin.Common.TATK;
	using static TorvoLin.Common.TATK.TATKConfiguration;

	public class EnableMBSTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public EnableMBSTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.Enable}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

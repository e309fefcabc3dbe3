/*
 * Defines a waiting-box form used as an import task page. Its constructor sets Prompt to the text
 * translated from the MBS.Actuator.ImportVariableList key while layout is suspended, then resumes
 * layout with a forced layout pass.
 */
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.UI.Local;
	using TorvoLin;
	using TorvoLin.Common.TATK;
	using static TorvoLin.Common.TATK.TATKConfiguration;
	public class ImportMBSVariableAyncTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public ImportMBSVariableAyncTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.ImportVariableList}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

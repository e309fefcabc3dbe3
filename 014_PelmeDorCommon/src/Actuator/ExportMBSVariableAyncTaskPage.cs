/*
 * Defines a waiting-box form that ExportMBSVariableActuatorImpl's UI worker creates as the export
 * task's window. Its constructor sets Prompt to the text translated from the
 * MBS.Actuator.ExportVariableList key while layout is suspended, then forces a layout pass.
 */
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.UI.Local;
	using TorvoLin;
	using TorvoLin.Common.TATK;
	using static TorvoLin.Common.TATK.TATKConfiguration;
	public class ExportMBSVariableAyncTaskPage: WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter {
		public ExportMBSVariableAyncTaskPage () {
			this.SuspendLayout ();
			string prompt = LanguageHelper.Translate ("${MBS.Actuator.ExportVariableList}");
			this.Prompt = prompt;
			this.ResumeLayout (true);
		}
	}
}

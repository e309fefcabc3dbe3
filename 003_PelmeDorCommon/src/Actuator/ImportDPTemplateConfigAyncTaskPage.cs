/*
 * Waiting dialog shown while the template import runs. It inherits WaitingBoxForm and declares the
 * task UI, logger and reporter interfaces. Its constructor sets a translated prompt while layout
 * is suspended.
 */
using Mimevan.Tools.UI.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator
{
    public class ImportDPTemplateConfigAyncTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public ImportDPTemplateConfigAyncTaskPage()
        {
            this.SuspendLayout();
            var prompt = TATKConfiguration.LanguageHelper.Translate("${DP.Actuator.DPTemplateConfig.Import}");
            this.Prompt = prompt;
            this.ResumeLayout(true);
        }
    }
}

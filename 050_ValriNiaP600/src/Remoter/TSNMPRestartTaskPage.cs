using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Waiting page of the restart or reset of a device over SNMP.
    /// </summary>
    public class TSNMPRestartTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public TSNMPRestartTaskPage() : base()
        {
            SuspendLayout();
            Prompt = TATKConfiguration.LanguageHelper.Translate("${P600.TSNMP.Restart}");
            ResumeLayout(false);
        }
    }
}

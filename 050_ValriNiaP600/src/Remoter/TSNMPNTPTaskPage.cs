using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Waiting page of the time synchronisation of a device over SNMP.
    /// </summary>
    public class TSNMPNTPTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public TSNMPNTPTaskPage() : base()
        {
            SuspendLayout();
            Prompt = TATKConfiguration.LanguageHelper.Translate("${P600.TSNMP.NTP}");
            ResumeLayout(false);
        }
    }
}

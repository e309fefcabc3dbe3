using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Waiting page of the change of a device's IP address over TDCP.
    /// </summary>
    public class TDCPIPAddressTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public TDCPIPAddressTaskPage() : base()
        {
            SuspendLayout();
            Prompt = TATKConfiguration.LanguageHelper.Translate("${P600.TDCP.IPAddress}");
            ResumeLayout(false);
        }
    }
}

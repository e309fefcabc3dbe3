using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Remoter
{
    /// <summary>
    /// Waiting dialog shown while the LOC modules are read from the device (LOCRemoterAbs.AddLOCList).
    /// </summary>
    public class LOCRemoteTaskPage : WaitTaskForm
    {
        public LOCRemoteTaskPage() : base()
        {
            this.Prompt = TATKConfiguration.LanguageHelper.Translate("${P500.Remote.LOC.GettingLOC}");
        }
    }
}

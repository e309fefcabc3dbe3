/*
 * Waiting dialog for UpdateDHCPActuatorImpl, created by its UI worker with a translated CheckDHCP
 * prompt. The actuator follows it with a closing or starting message through the LoggerGUI proxy.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;


namespace ValriNia.Instance.Actuator
{
    /// <summary>
    /// 更改DHCP异步任务页面
    /// </summary>
    public class UpdateDHCPAyncTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {

        public UpdateDHCPAyncTaskPage() : base()
        {
            SuspendLayout();

            // Initial text only, shown while the current DHCP state is queried.
            Prompt = TATKConfiguration.LanguageHelper.Translate("${Instance.DHCP.CheckDHCP}");

            ResumeLayout(false);
        }
    }
}

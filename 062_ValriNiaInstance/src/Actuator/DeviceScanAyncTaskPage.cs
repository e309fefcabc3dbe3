/*
 * Waiting dialog for the device scan task that only sets a translated prompt.
 * DeviceScanActuatorImpl creates it through its UI worker when ShowUI is true.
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
    /// 设备扫描异步任务页面
    /// </summary>
    public class DeviceScanAyncTaskPage : WaitingBoxForm, ITTUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public DeviceScanAyncTaskPage() : base()
        {
            SuspendLayout();

            // Reads the helper from the static TATKConfiguration, not from an injected field.
            Prompt = TATKConfiguration.LanguageHelper.Translate("${Instance.DeviceScanner.ScanningDevices}");

            ResumeLayout(false);
        }
    }
}

/*
 * Waiting box shown while devices are scanned, carrying a translated prompt and implementing the
 * ITT reporter interfaces. The explicit ITTReporter.Task property forwards to the base Task, so a
 * task set through the interface and through the form is the same object.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project;
using Newtonsoft.Json;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 扫描从栈页面
    /// </summary>
    public class DeviceScanPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI, ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter, ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        /// <summary>
        /// 初始化扫描从栈页面
        /// </summary>
        public DeviceScanPage()
        {
            // Layout is suspended while Prompt is set and resumed without forcing an immediate
            // layout pass.
            SuspendLayout();
            String Text = TATKConfiguration.LanguageHelper.Translate("${P700.Remote.DeviceScan.ScanningDevices}");//扫描设备中...

            Prompt = Text;
            ResumeLayout(false);

        }

        /// <summary>
        /// 更新任务对象
        /// </summary>
        Object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }

}

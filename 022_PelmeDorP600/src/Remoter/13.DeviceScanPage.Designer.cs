namespace PelmeDor.P600.Remoter
{
    partial class DeviceScanPage : TorvoLin.Common.TATK.WaitingBoxForm,
        TorvoLin.Common.TATK.ITTUI,
        Mimevan.Tools.UI.Local.IAppUI,
        Mimevan.Tools.UI.Local.IAppUIRender,
        Mimevan.Tools.UI.Local.IAppUICloser,
        TorvoLin.ILoggerGUI,
        TorvoLin.Common.TATK.ITTALLReporter,
        TorvoLin.Common.TATK.ITTReporter,
        TorvoLin.Common.TATK.ITTCancelReporter,
        TorvoLin.Common.TATK.ITTTimeReporter,
        TorvoLin.Common.TATK.ITTProgressReporter,
        TorvoLin.Common.TATK.ITTErrorReporter,
        TorvoLin.Common.TATK.ITTFailedReporter,
        TorvoLin.Common.TATK.ITTTimeoutReporter,
        TorvoLin.Common.TATK.ITTSucceedReporter,
        TorvoLin.Common.TATK.ITTShutdownReporter,
        TorvoLin.Common.TATK.ITTStatusReporter
    {
        public DeviceScanPage() {
            SuspendLayout();    //有控件定义时，去掉这行
            
            string prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.DeviceScan.ScanningDevices}");
            Prompt = prompt;

            ResumeLayout(false);    //有控件定义时，去掉这行
        }
    }
}

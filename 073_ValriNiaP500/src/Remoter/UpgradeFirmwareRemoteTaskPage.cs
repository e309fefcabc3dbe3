/*
 * Progress page for a firmware upgrade: the constructor sets the translated prompt from the app's
 * LanguageHelper service, and ITTUI's Task maps to the base form's Task.
 */
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 升级固件远程任务页
    /// </summary>
    public class UpgradeFirmwareRemoteTaskPage : ProgressTaskForm, ITTUI
    {
        public UpgradeFirmwareRemoteTaskPage()
        {
            this.SuspendLayout();

            Prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.UpgradingFirmware}");

            this.ResumeLayout(true);
        }

        object ITTUI.Task { get => base.Task; set => base.Task = value; }
    }
}

/*
 * A progress form prompting with the translated "${P500.GettingDeviceLog}" text; both its Task and
 * its CanCancle flag are exposed through ITTUI.
 */
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取设备日志远程任务页
    /// </summary>
    public class GetDeviceLogRemoteTaskPage : ProgressTaskForm, ITTUI
    {

        /// <summary>
        /// 构造方法
        /// </summary>
        public GetDeviceLogRemoteTaskPage()
        {
            // Layout stays suspended while Prompt is set and is applied once by
            // ResumeLayout(true).
            this.SuspendLayout();

            //本地化：正在获取设备日志
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.GettingDeviceLog}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// 获取或设置任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task so ITTUI and the progress form share one task object.
            set => base.Task = value; }

        bool ITTUI.CanCancle { get => base.CanCancle;
            // Forwards to base.CanCancle, so setting it through ITTUI changes the form's own flag.
            set => base.CanCancle = value; }
    }
}

/*
 * A wait form prompting with the translated "${P500.UpdateDevice}" text, with its base Task
 * exposed through ITTUI.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 远程更新设备的远程任务页
    /// </summary>
    public class UpdateDeviceRemoteTaskRage : WaitTaskForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public UpdateDeviceRemoteTaskRage()
        {
            // Prompt is assigned while layout is suspended, so ResumeLayout(true) lays out the new
            // text once.
            this.SuspendLayout();

            //本地化：正在远程更新设备
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.UpdateDevice}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task, so the interface and the wait form share one task object.
            set => base.Task = value; }
    }
}

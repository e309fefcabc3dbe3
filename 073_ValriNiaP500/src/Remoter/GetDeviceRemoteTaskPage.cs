/*
 * A wait form whose prompt is the translated "${P500.GettingDevice}" text, with its base Task
 * exposed through ITTUI.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取设备信息的远程任务页
    /// </summary>
    public class GetDeviceRemoteTaskPage : WaitTaskForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public GetDeviceRemoteTaskPage()
        {
            // Suspending layout around the Prompt assignment lets ResumeLayout(true) lay the form
            // out once with the new text.
            this.SuspendLayout();

            //本地化：正在获取设备信息
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.GettingDevice}");
            // The Task property below forwards to base.Task, so both views of the form share one
            // task.
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }
        
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task; set => base.Task = value; }
    }
}

/*
 * A waiting box showing the translated "${P500.RestartingDevice}" prompt, with its base Task
 * exposed through ITTUI.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 重启设备远程任务页
    /// </summary>
    public class RebootDeviceRemoteTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public RebootDeviceRemoteTaskPage()
        {
            // Prompt is set while layout is suspended, and ResumeLayout(true) then applies the
            // layout once.
            this.SuspendLayout();

            //本地化:正在重启机器
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.RestartingDevice}");
            Prompt = alertMsg;


            this.ResumeLayout(true);
        }
        
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task, so a task assigned through ITTUI is the same one the waiting
            // box holds.
            set => base.Task = value; }
    }
}

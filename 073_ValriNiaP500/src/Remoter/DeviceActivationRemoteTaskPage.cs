/*
 * A waiting box showing the translated "${P500.Device.Activating}" prompt, with its base Task
 * reachable through ITTUI.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 设备激活远程任务页
    /// </summary>
    public class DeviceActivationRemoteTaskPage : WaitingBoxForm, ITTUI
    {

        /// <summary>
        /// 构造方法
        /// </summary>
        public DeviceActivationRemoteTaskPage()
        {
            // Prompt is set between SuspendLayout and ResumeLayout(true), so layout is redone once
            // after the text changes.
            this.SuspendLayout();

            //本地化：“正在激活设备”
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Device.Activating}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// 获取或设置任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Reads and writes base.Task, so the interface and the base form always see the same
            // task.
            set => base.Task = value; }
    }
}

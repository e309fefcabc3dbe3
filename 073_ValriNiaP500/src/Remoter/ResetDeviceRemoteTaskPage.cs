/*
 * A waiting box whose prompt is the translated "${P500.ResetDevice}" text, exposing its base Task
 * through ITTUI.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 恢复出厂设置远程任务页
    /// </summary>
    public class ResetDeviceRemoteTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public ResetDeviceRemoteTaskPage()
        {
            // Layout is suspended during the Prompt change, and ResumeLayout(true) performs it
            // once afterwards.
            this.SuspendLayout();

            //本地化:正在恢复设置
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.ResetDevice}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }
        
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task, so ITTUI callers and the base form see one shared task
            // object.
            set => base.Task = value; }
    }
}

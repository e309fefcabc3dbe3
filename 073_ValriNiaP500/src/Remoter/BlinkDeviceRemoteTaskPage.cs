/*
 * A waiting box whose prompt is the translated "${P500.BlinkDevice}" text, exposing its base Task
 * through ITTUI.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 闪灯指示灯远程任务页
    /// </summary>
    public class BlinkDeviceRemoteTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public BlinkDeviceRemoteTaskPage()
        {
            // Layout is suspended while Prompt changes; ResumeLayout(true) then runs the pending
            // layout once for the new text.
            this.SuspendLayout();

            //本地化：正在闪灯指示灯
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.BlinkDevice}");
            Prompt = alertMsg;
            
            this.ResumeLayout(true);
        }
        
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task, so ITTUI callers and the base form share one task object.
            set => base.Task = value; }
    }
}

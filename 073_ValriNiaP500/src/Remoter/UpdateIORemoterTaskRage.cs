/*
 * A wait form showing the translated "${P500.UpdateIO}" prompt, exposing its base Task through
 * ITTUI.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 更新IO状态的远程任务页
    /// </summary>
    public class UpdateIORemoterTaskRage : WaitTaskForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public UpdateIORemoterTaskRage()
        {
            // Layout is suspended while Prompt is set and is applied once by ResumeLayout(true).
            this.SuspendLayout();

            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.UpdateIO}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }
        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task;
            // Forwards to base.Task, so a task set through ITTUI is the one the form itself holds.
            set => base.Task = value; }
    }
}

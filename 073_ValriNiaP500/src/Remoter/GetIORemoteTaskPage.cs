/*
 * A wait form prompting with the translated "${P500.GettingIO}" text, exposing its base Task
 * through ITTUI.
 */
using Mimevan.Tools.App.Local;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取IO状态的远程任务页
    /// </summary>
    public class GetIORemoteTaskPage : WaitTaskForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public GetIORemoteTaskPage()
        {
            // Layout is suspended so the Prompt change is laid out once, by ResumeLayout(true).
            this.SuspendLayout();

            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.GettingIO}");
            // The Task property below forwards to base.Task, so the interface and base class share
            // one task.
            Prompt = alertMsg;
            
            this.ResumeLayout(true);
        }

        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task; set => base.Task = value; }
    }
}

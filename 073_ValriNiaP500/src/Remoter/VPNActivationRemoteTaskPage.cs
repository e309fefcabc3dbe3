/*
 * A waiting box whose prompt is the translated "${P500.VPN.Activating}" text, with its base Task
 * exposed through ITTUI.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 激活VPN远程任务页
    /// </summary>
    public class VPNActivationRemoteTaskPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public VPNActivationRemoteTaskPage()
        {
            // Layout is suspended around the Prompt change, so ResumeLayout(true) applies it in
            // one pass.
            this.SuspendLayout();

            //本地化:正在获取VPN网络配置
            string alertMsg = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.VPN.Activating}");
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

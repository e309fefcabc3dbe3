using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using TAP.CmdRunner;
using ValriNia.Common.TATK;
using ValriNia.P500.API;
using ValriNia.P500.Bean;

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
            // The prompt text comes from a localization key, so a missing key shows whatever the
            // language helper returns for it.
            this.SuspendLayout();

            //本地化:正在获取VPN网络配置
            string alertMsg = TAppManager.TApp.LanguageHelper.Translate("${P500.VPN.Activating}");
            Prompt = alertMsg;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// 任务
        /// </summary>
        object ITTUI.Task { get => base.Task; set => base.Task = value; }
    }
}

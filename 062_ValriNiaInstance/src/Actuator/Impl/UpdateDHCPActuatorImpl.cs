/*
 * Brings a network card's DHCP server to the requested state. UpdateDHCP reads NetworkCardId and
 * Check and runs a task whose UI worker shows UpdateDHCPAyncTaskPage. It points the shared
 * LoggerGUI proxy at that page and asks the common server whether DHCP is open for the card. An
 * open or close request is sent only when the current state differs from Check. The proxy is
 * cleared and the task shut down before the method returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;


namespace ValriNia.Instance.Actuator.Impl
{
    /// <summary>
    /// 更改DHCP服务实现类
    /// </summary>
    [AppService(Name = "UpdateDHCPActuator", Type = typeof(IUpdateDHCPActuator))]
    public class UpdateDHCPActuatorImpl : IUpdateDHCPActuator
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务客户端实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言管理器
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志UI
        /// </summary>
        [AppResource("LoggerGUIProxy")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 更改DHCP
        /// </summary>
        /// <param name="param"></param>
        public void UpdateDHCP(JToken param)
        {
            //获取参数
            string networkCardId = param.Value<string>("NetworkCardId");
            // Check is the desired state: true means DHCP should be open, false means closed. A
            // missing key reads as false.
            bool check = param.Value<bool>("Check");

            //创建任务实例
            ITTInstance task = new TTInstanceImpl();

            //创建UI显示
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                //创建并返回UI组件
                return new UpdateDHCPAyncTaskPage();
            };
            task.AddObject(taskUIWorker);

            //创建主工作器
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            task.AddObject(taskMainWorker);

            //运行任务
            task.Run();

            // Routes the ShowMessage calls below to the task's dialog. The as-cast yields null if
            // TaskUI is not an ILoggerGUI.
            LoggerGUI.LoggerGUI = taskUIWorker.TaskUI as TorvoLin.ILoggerGUI;

            log.Debug("调用公共模块获取DHCP状态");
            // Stays false if the status request fails, so a state that cannot be read is treated
            // as closed. The branch below reads oldCheck right after Request returns, so it sees
            // the reply only if Success has already run.
            bool oldCheck = false;
            //调用公共服务的获取DHCP情况
            ServerClient.CreateRequest("/DHCP/DHCPServerOpened", networkCardId)
                .Success((checkObject) =>
                {
                    log.Debug("公共模块成功获取DHCP状态");
                    // The reply is unboxed directly, so a reply that is not a boxed bool throws
                    // inside the callback.
                    oldCheck = (bool)checkObject;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取DHCP状态");
                })
                .Request();
            // Example: open with Check false sends CloseDHCPServer, and closed with Check true
            // sends OpenDHCPServer. Open with Check true, or closed with Check false, sends
            // nothing.
            if(oldCheck)
            {
                if (!check)
                {
                    //修改提示语
                    string message = LanguageHelper.Translate("${Instance.DHCP.ClosingDHCP}");
                    // Replaces the dialog's initial CheckDHCP prompt with the closing text through
                    // the proxy.
                    LoggerGUI.ShowMessage(message);
                    log.Debug("调用公共模块关闭DHCP");
                    //调用公共服务的关闭DHCP服务
                    ServerClient.CreateRequest("/DHCP/CloseDHCPServer", networkCardId)
                        .Success((_) =>
                        {
                            log.Debug("公共模块成功关闭DHCP");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "公共模块未能成功关闭DHCP");
                        })
                        .Request();
                }
            }
            else
            {
                if (check)
                {
                    // 修改提示语
                    string message = LanguageHelper.Translate("${Instance.DHCP.StartingDHCP}");
                    // Same pattern as the closing branch, with the starting text shown before the
                    // open request.
                    LoggerGUI.ShowMessage(message);
                    log.Debug("调用公共模块开启DHCP");
                    //调用公共服务的开启DHCP服务
                    ServerClient.CreateRequest("/DHCP/OpenDHCPServer", networkCardId)
                        .Success((_) =>
                        {
                            log.Debug("公共模块成功开启DHCP");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "公共模块未能成功开启DHCP");
                        })
                        .Request();
                }
            }
            // Detached before Shutdown so that later messages through the shared proxy are no
            // longer sent to this task's dialog.
            LoggerGUI.LoggerGUI = null;

            //关闭运行任务
            task.Shutdown();
        }
    }
}

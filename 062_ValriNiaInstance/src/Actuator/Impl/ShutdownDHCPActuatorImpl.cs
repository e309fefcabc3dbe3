/*
 * Closes DHCP through the common event server. Shutdown starts a task with a timeout checker, a UI
 * worker that builds ShutdownDHCPAyncTaskPage and a main worker. It then sends
 * /DHCP/CloseDHCPServer with the caller's string as payload. Success and failure are only logged;
 * the method returns nothing and does not stop the task itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;


namespace ValriNia.Instance.Actuator.Impl
{
    /// <summary>
    /// 关闭DHCP服务实现类
    /// </summary>
    [AppService(Name = "ShutdownDHCPActuator", Type = typeof(IShutdownDHCPActuator))]
    public class ShutdownDHCPActuatorImpl : IShutdownDHCPActuator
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
        /// 关闭Dhcp服务
        /// </summary>
        public void Shutdown(string param)
        {
            // 创建任务实例
            ITTInstance task = new TTInstanceImpl();

            //创建超时检测
            ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
            timeoutChecker.Enable = true;
            timeoutChecker.IsError = false;
            timeoutChecker.BackWait = false;
            timeoutChecker.Total = 5;
            task.AddObject(timeoutChecker);

            //创建UI显示
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            // The lambda hands dialog creation to the UI worker, and each call of it builds a new
            // page.
            taskUIWorker.OnCreateUI = () =>
            {
                //创建并返回UI组件
                return new ShutdownDHCPAyncTaskPage();
            };
            task.AddObject(taskUIWorker);

            //创建主工作器
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            task.AddObject(taskMainWorker);

            //运行任务
            task.Run();

            //调用公共服务的关闭DHCP服务
            ServerClient.CreateRequest("/DHCP/CloseDHCPServer", param)
                .Success((_) =>
                {
                    // The reply value is ignored. Only the fact that the request succeeded is
                    // logged.
                    log.Debug("公共模块成功关闭DHCP");
                })
                .Error((ex) =>
                {
                    // The exception is logged at error level and not rethrown, so callers of
                    // Shutdown cannot see the failure.
                    log.Error(ex, "公共模块未能成功关闭DHCP");
                })
                .Request();

        }
    }
}

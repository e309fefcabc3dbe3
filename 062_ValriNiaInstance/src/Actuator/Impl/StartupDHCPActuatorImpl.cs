/*
 * Opens DHCP through the common event server, mirroring the shutdown actuator. It first runs a
 * task with a timeout checker, a UI worker building StartupDHCPAyncTaskPage and a main worker,
 * then requests /DHCP/OpenDHCPServer with the caller's string. The outcome is only written to the
 * log.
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
    /// 开启DHCP服务实现类
    /// </summary>
    [AppService(Name = "StartupDHCPActuator", Type = typeof(IStartupDHCPActuator))]
    public class StartupDHCPActuatorImpl : IStartupDHCPActuator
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
        /// 开启Dhcp服务
        /// </summary>
        public void Startup(string param)
        {
            //创建任务实例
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
            // Only the factory is registered here. The page is created when the UI worker calls
            // it, not at this line.
            taskUIWorker.OnCreateUI = () =>
            {
                //创建并返回UI组件
                return new StartupDHCPAyncTaskPage();
            };
            task.AddObject(taskUIWorker);

            //创建主工作器
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            task.AddObject(taskMainWorker);

            //运行任务
            task.Run();
            // Logged after Run, so this debug line marks the point where the task is running and
            // the request is about to be sent.
            log.Debug("调用公共模块开启DHCP");
            //调用公共服务的开启DHCP服务
            ServerClient.CreateRequest("/DHCP/OpenDHCPServer", param)
                .Success((_) =>
                {
                    log.Debug("公共模块成功开启DHCP");
                })
                .Error((ex) =>
                {
                    // Errors are logged and not rethrown, so Startup still returns normally.
                    log.Error(ex, "公共模块未能成功开启DHCP");
                })
                .Request();
        }
    }
}

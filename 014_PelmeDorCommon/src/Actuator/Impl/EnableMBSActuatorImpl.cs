/*
 * Enables an MBS by posting the string parameter to /Business/MBS/Enable behind an
 * EnableMBSTaskPage. A new task instance is built on every call, holding a UI worker and a main
 * worker, and is then run. When the task provides a lock, the request is made inside it, with the
 * injected LoggerGUI proxy aimed at the task's logger UI. The proxy is then nulled and the task
 * moved to Stop. When the task gives no lock, Shutdown is called and the request is never made.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 启用MBS
    /// </summary>
    [AppService(Name = "EnableMBSActuator", Type = typeof(IEnableMBSActuator))]
    public class EnableMBSActuatorImpl : IEnableMBSActuator
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 日志器GUI代理
        /// </summary>
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 启用
        /// </summary>
        /// <param name="param"></param>
        public void EnableMBS(string param)
        {
            log.Debug("启用MBS...");

            // 创建工作器
            ITTInstance taskInstance = new TTInstanceImpl();

            // 创建UI工作线程
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // A factory delegate rather than a ready page, so the page is created by the UI
            // worker.
            uiWorker.OnCreateUI = () => { return new EnableMBSTaskPage(); };
            taskInstance.AddObject(uiWorker);

            // 创建主工作线程
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            // 开始工作
            taskInstance.Run();

            // A null lock sends control to the else branch, where no enable request is issued.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    // This is shared injected state: it stays pointed at this task's UI until it
                    // is set back to null below.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块启用MBS");

                    // 异步发布请求
                    ServerClient.CreateRequest("/Business/MBS/Enable", param)
                        .Success(result =>
                        {
                        // 远端成功
                            log.Debug("业务模块成功启用MBS");
                        })
                        .Error(ex =>
                        {
                        // 远端异常
                        // 未知问题，或者远端抛异常（如：400等）
                            log.Error(ex, "业务模块未能成功启用MBS");
                        })
                        .Request();

                    // An exception from Request would bypass both this reset and the Stop update.
                    LoggerGUI.LoggerGUI = null;

                    // 结束主工作线程
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                // 如果没有锁，则是已经已经被加入到了异步UI线程里（）,所以此时就不能说直接关闭工作器
                // 此时关闭工作器的工作，要交由异步UI线程里的后续步骤完成
                taskInstance.Shutdown();
            }

            // Reached whether or not the request ran or succeeded.
            log.Debug("启用完成");
        }
    }
}

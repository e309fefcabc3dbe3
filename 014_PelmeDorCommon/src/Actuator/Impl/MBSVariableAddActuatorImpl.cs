/*
 * Adds one MBS variable by sending the JSON parameter to /Business/MBS/AddVariable and returns the
 * reply as a string. A fresh task instance with a UI worker and a main worker is run for each
 * call; the UI worker's page is an MBSVariableAddTaskPage. When a task lock exists, the request
 * runs inside it while the shared LoggerGUI proxy points at the task's logger UI, and afterwards
 * the proxy is cleared and the task stopped. When there is no lock, the task is shut down and null
 * comes back.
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
    /// MBS变量添加
    /// </summary>
    [AppService(Name = "MBSVariableAddActuator", Type = typeof(IMBSVariableAddActuator))]
    public class MBSVariableAddActuatorImpl : IMBSVariableAddActuator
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
        /// 添加变量
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddVariable(JToken param)
        {
            log.Debug("添加MBS变量...");
            // The Success lambda fills this in; it stays null when the request fails, is skipped
            // or returns a non-string.
            string variableId = null;

            // 创建工作器
            ITTInstance taskInstance = new TTInstanceImpl();

            // 创建UI工作线程
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // A factory delegate: the UI worker builds the page itself.
            uiWorker.OnCreateUI = () => { return new MBSVariableAddTaskPage(); };
            taskInstance.AddObject(uiWorker);

            // 创建主工作线程
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            // 开始工作
            taskInstance.Run();

            // A null lock means the add request is never sent.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    // The shared proxy points at this task's logger UI until it is nulled below.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块添加MBS变量");

                    // 异步发布请求
                    ServerClient.CreateRequest("/Business/MBS/AddVariable", param)
                        .Success(variableIdObject =>
                        {
                            // 远端成功
                            log.Debug("业务模块成功添加MBS变量列表");
                            // The as operator turns any reply that is not a .NET string into null,
                            // which the caller cannot tell apart from an error.
                            variableId = variableIdObject as string;
                        })
                        .Error(ex =>
                        {
                            // 远端异常
                            // 未知问题，或者远端抛异常（如：400等）
                            log.Error(ex, "业务模块未能成功添加MBS变量");
                        })
                        .Request();

                    // Skipped, together with the Stop, if Request throws.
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

            log.Debug("添加完成");
            // Null unless Success stored a string before this point.
            return variableId;
        }
    }
}

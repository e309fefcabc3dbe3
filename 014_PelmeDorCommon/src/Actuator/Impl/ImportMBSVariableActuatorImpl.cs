/*
 * Imports MBS variables by passing the JSON parameter to /Business/MBS/ImportVariableList and
 * returning the reply as a JArray. Each call creates its own task instance with a UI worker, which
 * shows an ImportMBSVariableAyncTaskPage, and a main worker, then runs it. Under the task lock,
 * the shared LoggerGUI proxy is aimed at the task's logger UI, the request is made, and then the
 * proxy is cleared and the task stopped. With no lock, the task is shut down and null is returned.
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
    /// 导入MBS变量
    /// </summary>
    [AppService(Name = "ImportMBSVariableActuator", Type = typeof(IImportMBSVariableActuator))]
    public class ImportMBSVariableActuatorImpl : IImportMBSVariableActuator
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
        /// 上位机GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 日志器GUI代理
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray ImportVariableList(JToken param)
        {
            // Captured by the Success lambda, and null is the fallback on every other path.
            JArray variableJArray = null;
            // 创建工作器
            ITTInstance taskInstance = new TTInstanceImpl();

            // 创建UI工作线程
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // The UI worker receives a factory for the page, not the page itself.
            uiWorker.OnCreateUI = () => { return new ImportMBSVariableAyncTaskPage(); };
            taskInstance.AddObject(uiWorker);

            // 创建主工作线程
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            // 开始工作
            taskInstance.Run();

            // If this is null, no import request is sent and the method returns null.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    // The shared proxy targets this task's logger UI only until it is reset below.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块导入MBS变量列表");

                    // 异步发布请求
                    ServerClient.CreateRequest("/Business/MBS/ImportVariableList", param)
                        .Success(variableListObject =>
                        {
                            // 远端成功
                            log.Debug("业务模块成功导入MBS变量列表");
                            // The as operator yields null for any reply that is not a JArray, so a
                            // non-array reply looks the same as a failure.
                            variableJArray = variableListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            // 远端异常
                            // 未知问题，或者远端抛异常（如：400等）
                            log.Error(ex, "业务模块未能成功导入MBS变量列表");
                        })
                        .Request();

                    // Cleared before Stop; an exception from Request would skip both this line and
                    // the Stop.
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

            // The result is whatever the Success callback stored before this line: null after an
            // error, a non-array reply, or a missing lock.
            return variableJArray;
        }
    }
}

/*
 * Performs the add as a short task that shows a waiting page. It builds a task instance holding a
 * UI worker and a main worker, starts it, and takes the task lock. Under the lock it points the
 * shared logger proxy at the task page, sends the JSON to the business module's AddVariable route,
 * clears the proxy and sets the task status to Stop. The identifier comes from the success
 * callback. It is null when no lock is obtained, when the request errors, or when the reply is not
 * a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 添加默认MQTT变量执行器实现类
    /// </summary>
    [AppService(Name = "AddDefaultMQTTVariableActuator", Type = typeof(IAddDefaultMQTTVariableActuator))]
    public class AddDefaultMQTTVariableActuatorImpl : IAddDefaultMQTTVariableActuator
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 添加默认MQTT变量
        /// </summary>
        /// <param name="param">默认MQTT变量</param>
        /// <returns>编号</returns>
        public string AddVariable(JToken param)
        {
            log.Debug("添加默认MQTT变量...");

            string variableId = null;

            // The body runs exactly once; break jumps straight to the return, leaving variableId
            // null.
            do
            {
                ITTInstance task = new TTInstanceImpl();
                ITTUIWorker worker1 = new TTUIWorkerImpl();
                worker1.OnCreateUI = () => new AddDefaultMQTTVariableTaskPage();
                task.AddObject(worker1);
                ITTMainWorker worker2 = new TTMainWorkerImpl();
                task.AddObject(worker2);
                task.Run();

                // When no lock is returned, the task is shut down at once and the request is never
                // sent.
                object lockObject = TTLockHelper.GetTaskLock(task);
                if (lockObject == null)
                {
                    task.Shutdown();

                    break;
                }

                lock (lockObject)
                {
                    LoggerGUI.LoggerGUI = worker1.TaskUI as ILoggerGUI;

                    log.Debug("调用业务模块添加默认MQTT变量");

                    // variableId is read after Request() returns, so the callbacks must have run
                    // by then for the identifier to reach the caller.
                    ServerClient.CreateRequest("/Business/MQTT/Default/AddVariable", param)
                        .Success
                        (
                            variableIdObject =>
                            {
                                log.Debug("业务模块成功添加默认MQTT变量");

                                variableId = variableIdObject as string;
                            }
                        )
                        .Error
                        (
                            ex =>
                            {
                                // The error callback only logs, so a failed add still returns
                                // normally, with null.
                                log.Error(ex, "业务模块未能成功添加默认MQTT变量");
                            }
                        )
                        .Request();

                    // The proxy is detached before the status change so later log output stops
                    // going to this task page.
                    LoggerGUI.LoggerGUI = null;

                    task.UpdateStatus("Stop");

                    log.Debug("添加完成");
                }
            } while (false);

            return variableId;
        }
    }
}

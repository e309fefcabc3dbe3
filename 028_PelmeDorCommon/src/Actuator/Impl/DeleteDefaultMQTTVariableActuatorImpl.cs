/*
 * Performs the delete as a short task that shows a waiting page. It builds a task instance holding
 * a UI worker and a main worker, starts it, and takes the task lock. Under the lock it points the
 * shared logger proxy at the task page, sends the identifier string to the business module's
 * DeleteVariable route, clears the proxy and sets the task status to Stop. Success and failure are
 * only written to the log, so the caller cannot tell whether anything was deleted.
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
    /// 删除默认MQTT变量执行器实现类
    /// </summary>
    [AppService(Name = "DeleteDefaultMQTTVariableActuator", Type = typeof(IDeleteDefaultMQTTVariableActuator))]
    public class DeleteDefaultMQTTVariableActuatorImpl : IDeleteDefaultMQTTVariableActuator
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 删除默认MQTT变量
        /// </summary>
        /// <param name="param">编号</param>
        /// <returns>null</returns>
        public void DeleteVariable(string param)
        {
            log.Debug("删除默认MQTT变量...");

            // The body runs exactly once; break ends the method without sending any request.
            do
            {
                ITTInstance task = new TTInstanceImpl();
                ITTUIWorker worker1 = new TTUIWorkerImpl();
                worker1.OnCreateUI = () => new DeleteDefaultMQTTVariableTaskPage();
                task.AddObject(worker1);
                ITTMainWorker worker2 = new TTMainWorkerImpl();
                task.AddObject(worker2);
                task.Run();

                // When no lock is returned, the task is shut down at once and the delete is never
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

                    log.Debug("调用业务模块删除默认MQTT变量");

                    // Both callbacks only log; any reply value is ignored and no error is passed
                    // back to the caller.
                    ServerClient.CreateRequest("/Business/MQTT/Default/DeleteVariable", param)
                        .Success
                        (
                            _ =>
                            {
                                log.Debug("业务模块成功删除默认MQTT变量");
                            }
                        )
                        .Error
                        (
                            ex =>
                            {
                                log.Error(ex, "业务模块未能成功删除默认MQTT变量");
                            }
                        )
                        .Request();

                    // The proxy is detached before the status change so later log output stops
                    // going to this task page.
                    LoggerGUI.LoggerGUI = null;

                    task.UpdateStatus("Stop");

                    log.Debug("删除完成");
                }
            } while (false);
        }
    }
}

/*
 * Deletes several Sytavik MQTT variables at once by sending a JArray payload to the business
 * module. DeleteVariableList sets up a task with a progress page and a main worker, runs it, and
 * continues only if the task's lock is obtained. Inside the lock, the shared LoggerGUI proxy is
 * pointed at the task page, the request is sent, and the proxy is reset. The task is then marked
 * "Stop".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// Registered as the DeleteSytavikMQTTVariableListActuator service; the fields below are
    /// filled in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "DeleteSytavikMQTTVariableListActuator", Type = typeof(IDeleteSytavikMQTTVariableListActuator))]
    public class DeleteSytavikMQTTVariableListActuatorImpl : IDeleteSytavikMQTTVariableListActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除云启MQTT变量列表...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new DeleteSytavikMQTTVariableListAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // No lock: the task is shut down and nothing is deleted, with no error raised to the
            // caller.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块删除云启MQTT变量列表");
                // The whole array goes in one request; partial results are not reported, and the
                // response value is discarded.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/DeleteVariableList", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功删除云启MQTT变量列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功删除云启MQTT变量列表");
                    })
                    .Request();
                // Cleared so later users of the shared proxy do not write into this task's page.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("删除完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

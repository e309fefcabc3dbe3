/*
 * Updates several Sytavik MQTT variables in one request by sending a JArray payload to the
 * business module. UpdateVariableList builds a task from a progress page and a main worker, runs
 * it, and continues only if the task's lock is obtained. While locked, the shared LoggerGUI proxy
 * targets the task page during the request and is reset afterwards. The task status is then set to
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
    /// Registered as the UpdateSytavikMQTTVariableListActuator service; the fields below are
    /// filled in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "UpdateSytavikMQTTVariableListActuator", Type = typeof(IUpdateSytavikMQTTVariableListActuator))]
    public class UpdateSytavikMQTTVariableListActuatorImpl : IUpdateSytavikMQTTVariableListActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改云启MQTT变量列表...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new UpdateSytavikMQTTVariableListAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // Without a lock, the task is shut down and no update is sent or reported.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块修改云启MQTT变量列表");
                // The full array is sent at once; the response is discarded and errors are only
                // logged.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/UpdateVariableList", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改云启MQTT变量列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改云启MQTT变量列表");
                    })
                    .Request();
                // Reset so the shared proxy is not left pointing at this task's page.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("修改完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

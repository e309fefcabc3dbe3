/*
 * Updates the Sytavik MQTT system variable list by sending the JSON parameter to the business
 * module's system update route. UpdateVariableList runs a task made of a progress page and a main
 * worker, and sends the request only after the task's lock is obtained. During the request, the
 * shared LoggerGUI proxy points at the task page. Afterwards, the proxy is cleared and the task
 * status is set to "Stop".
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
    /// Registered as the UpdateSytavikMQTTSystemVariableListActuator service; the fields below are
    /// filled in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "UpdateSytavikMQTTSystemVariableListActuator", Type = typeof(IUpdateSytavikMQTTSystemVariableListActuator))]
    public class UpdateSytavikMQTTSystemVariableListActuatorImpl: IUpdateSytavikMQTTSystemVariableListActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改云启MQTT系统变量列表...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new UpdateSytavikMQTTSystemVariableListAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // A missing lock shuts the task down and returns without updating or reporting
            // anything.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块修改云启MQTT系统变量列表");
                // The response value is discarded; both outcomes are only logged, and the method
                // returns normally.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/System/UpdateVariableList", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改云启MQTT系统变量列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改云启MQTT系统变量列表");
                    })
                    .Request();
                // Reset so the shared proxy is not left targeting this task's page.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("修改完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

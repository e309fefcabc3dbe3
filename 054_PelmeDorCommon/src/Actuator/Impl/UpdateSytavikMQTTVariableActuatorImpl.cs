/*
 * Updates one Sytavik MQTT variable by sending its JSON description to the business module.
 * UpdateVariable runs a task consisting of a progress page and a main worker, and proceeds only if
 * the task's lock is obtained. Inside the lock, the shared LoggerGUI proxy is aimed at the task
 * page, the request is sent, and the proxy is reset to null. The task is then marked "Stop".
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
    /// Registered as the UpdateSytavikMQTTVariableActuator service; the fields below are filled in
    /// by the app container through AppResource.
    /// </summary>
    [AppService(Name = "UpdateSytavikMQTTVariableActuator", Type = typeof(IUpdateSytavikMQTTVariableActuator))]
    public class UpdateSytavikMQTTVariableActuatorImpl : IUpdateSytavikMQTTVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改云启MQTT变量...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new UpdateSytavikMQTTVariableAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // No lock: the task is shut down and the update is skipped without telling the caller.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块修改云启MQTT变量");
                // Any response value is ignored, and failures are logged instead of thrown.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/UpdateVariable", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改云启MQTT变量");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改云启MQTT变量");
                    })
                    .Request();
                // Cleared so the shared proxy stops targeting this task's page.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("修改完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

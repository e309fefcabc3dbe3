/*
 * Adds a batch of Sytavik MQTT variables through the business module and returns the ids it
 * reports as a JArray. AddVariableList wraps the request in a task made of a progress page and a
 * main worker. Nothing is sent unless the task's lock can be obtained. While holding the lock, it
 * routes the shared LoggerGUI proxy to the task page and issues the request. It then clears the
 * proxy and sets the task status to "Stop".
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
    /// Registered as the AddSytavikMQTTVariableListActuator service; the fields below are filled
    /// in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "AddSytavikMQTTVariableListActuator", Type = typeof(IAddSytavikMQTTVariableListActuator))]
    public class AddSytavikMQTTVariableListActuatorImpl : IAddSytavikMQTTVariableListActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;


        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加云启MQTT变量列表...");

            JArray variableIdJArray = null;

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new AddSytavikMQTTVariableListAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // No lock means no request: the task is shut down and null is returned.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return variableIdJArray;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块添加云启MQTT变量列表");
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/AddVariableList", param)
                    .Success(variableIdObject =>
                    {
                        log.Debug("业务模块成功添加云启MQTT变量列表");
                        // A payload that is not a JArray, for example a single JObject, becomes
                        // null here.
                        variableIdJArray = variableIdObject as JArray;
                    })
                    .Error(ex =>
                    {
                        // Errors are only logged, so the caller sees a failure only as a null
                        // result.
                        log.Error(ex, "业务模块未能成功添加云启MQTT变量列表");
                    })
                    .Request();
                // Cleared before the status change so the shared proxy does not keep pointing at
                // this task's page.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("添加完成");
            }
            return variableIdJArray;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

/*
 * Adds one Sytavik MQTT variable by sending the JSON payload to the business module, and returns
 * the id it reports. AddVariable builds a task from a progress page and a main worker, runs it,
 * and sends the request only once the task's lock has been obtained. Inside that lock, the shared
 * LoggerGUI proxy points at the task page for the length of the request. The proxy is then cleared
 * and the task is marked stopped.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// Registered as the AddSytavikMQTTVariableActuator service; the fields below are filled in by
    /// the app container through AppResource.
    /// </summary>
    [AppService(Name = "AddSytavikMQTTVariableActuator", Type = typeof(IAddSytavikMQTTVariableActuator))]
    public class AddSytavikMQTTVariableActuatorImpl: IAddSytavikMQTTVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public string AddVariable(Newtonsoft.Json.Linq.JToken param)
        {
            log.Debug("添加云启MQTT变量...");

            string variableIdString = null;

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            // Each call gets a fresh page from this factory, and the same page is read back later
            // as tuiw.TaskUI.
            tuiw.OnCreateUI = () => new AddSytavikMQTTVariableAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // If no lock is obtained, the task is shut down and null is returned without sending
            // anything, so callers must treat null as "not added".
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return variableIdString;
            }
            lock (taskLock)
            {
                // If the page does not implement ILoggerGUI, the `as` cast yields null and the
                // proxy gets no target.
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块添加云启MQTT变量");
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/AddVariable", param)
                    .Success(variableIdObject =>
                    {
                        log.Debug("业务模块成功添加云启MQTT变量");
                        // The id is kept only when the payload is a string; any other payload type
                        // leaves null.
                        variableIdString = variableIdObject as String;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功添加云启MQTT变量");
                    })
                    .Request();
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("添加完成");
            }
            // Returns whatever the Success callback stored by the time the lock block ended; after
            // an error, the value is still null.
            return variableIdString;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

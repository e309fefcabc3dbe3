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
    /// Registered as the AddSytavikMQTTActuator service; the fields below are filled in by the app
    /// container through AppResource.
    /// </summary>
    [AppService(Name = "AddSytavikMQTTActuator", Type = typeof(IAddSytavikMQTTActuator))]
    public class AddSytavikMQTTActuatorImpl : IAddSytavikMQTTActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// Uses the general /Business/AddMQTT route rather than a Sytavik-specific one. It returns
        /// the new id, or null on failure or when the payload is not a string.
        /// </summary>
        public string AddMQTT(JToken param)
        {
            log.Debug("添加MQTT...");

            string mqttIdString = null;

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new AddMQTTAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            // A null lock shuts the task down and returns null before any request is made.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return mqttIdString;
            }
            lock (taskLock)
            {
                // The log is routed to the progress page until just before the status becomes
                // Stop.
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块添加MQTT");
                ServerClient.CreateRequest("/Business/AddMQTT", param)
                    .Success(mqttIdObject =>
                    {
                        log.Debug("业务模块成功添加MQTT");
                        mqttIdString = mqttIdObject as String;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功添加MQTT");
                    })
                    .Request();
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("添加完成");
            }
            return mqttIdString;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

/*
 * Adds an MQTT entry from a JSON parameter inside a task window. The flow matches the by-name
 * actuator, with the route /Business/MQTT/AddMQTT. A task instance with a UI worker and a main
 * worker is run, and its lock is obtained. Under that lock the logger proxy points at the task
 * page while the request is sent, and the instance is then marked stopped. Without a lock, the
 * instance is shut down and null is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "DataLinkMQTTDActuator", Type = typeof(IDataLinkMQTTDActuator))]
    public class DataLinkMQTTDActuatorImpl : IDataLinkMQTTDActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Injected resource, used only to send the request to the business route.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public string AddMQTT(JToken param)
        {
            log.Debug("添加MQTT...");
            string mqttId = null;
            ITTInstance addMQTTInstance = new TTInstanceImpl();
            ITTUIWorker addMQTTUIWorker = new TTUIWorkerImpl();
            addMQTTUIWorker.OnCreateUI = () =>
            {
                return new AddMQTTTaskPage();
            };
            addMQTTInstance.AddObject(addMQTTUIWorker);
            ITTMainWorker addMQTTTask = new TTMainWorkerImpl();
            addMQTTInstance.AddObject(addMQTTTask);
            addMQTTInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(addMQTTInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    // Cleared right after the request, so the shared proxy refers to this page
                    // only while the call is in flight.
                    LoggerGUI.LoggerGUI = addMQTTUIWorker.TaskUI as ILoggerGUI;
                    log.Debug("调用业务模块添加MQTT");
                    ServerClient.CreateRequest("/Business/MQTT/AddMQTT", param)
                        .Success(mqttIdObject =>
                        {
                            log.Debug("业务模块成功添加MQTT");
                            // The id is taken from the success callback and returned only if that
                            // callback ran before Request() returned. A non-string result becomes
                            // null.
                            mqttId = mqttIdObject as string;
                        })
                        .Error(ex =>
                        {
                            // Errors are logged and not rethrown, so the caller sees only a null
                            // id.
                            log.Error(ex, "业务模块未能成功添加MQTT");
                        })
                        .Request();
                    LoggerGUI.LoggerGUI = null;
                    addMQTTInstance.UpdateStatus("Stop");
                    log.Debug("添加完成");
                }
            }
            else
            {
                // Reached when TTLockHelper returns no lock. No request is made.
                addMQTTInstance.Shutdown();
            }
            return mqttId;
        }
    }
}

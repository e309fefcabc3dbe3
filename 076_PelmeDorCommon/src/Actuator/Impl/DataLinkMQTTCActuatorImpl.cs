/*
 * Adds an MQTT entry by name inside a task window. It builds a task instance from a UI worker and
 * a main worker, runs it, and then asks TTLockHelper for that instance's lock. Under the lock it
 * relays the JSON parameter to the business route. When no lock is returned, the instance is shut
 * down and nothing is sent. The returned id stays null on every failure path.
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
    [AppService(Name = "DataLinkMQTTCActuator", Type = typeof(IDataLinkMQTTCActuator))]
    public class DataLinkMQTTCActuatorImpl : IDataLinkMQTTCActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Injected by the AppService container. Its only use here is sending the business request.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public string AddMQTTByName(JToken param)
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
            // The lock is fetched only after Run(), so it belongs to the running instance.
            object taskLock = TTLockHelper.GetTaskLock(addMQTTInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    // Binds the shared proxy to this task's page for the length of the request and
                    // clears it afterwards. A page that isn't an ILoggerGUI leaves the proxy null.
                    LoggerGUI.LoggerGUI = addMQTTUIWorker.TaskUI as ILoggerGUI;
                    log.Debug("调用业务模块添加MQTT");
                    ServerClient.CreateRequest("/Business/MQTT/AddMQTTByName", param)
                        .Success(mqttIdObject =>
                        {
                            log.Debug("业务模块成功添加MQTT");
                            // mqttId is read after Request() returns, so it holds a value only if
                            // this callback ran before then. Because of "as string", a non-string
                            // reply also gives null.
                            mqttId = mqttIdObject as string;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功添加MQTT");
                        })
                        .Request();
                    LoggerGUI.LoggerGUI = null;
                    // Marks the task stopped only on the locked path. The else branch ends the
                    // instance with Shutdown instead.
                    addMQTTInstance.UpdateStatus("Stop");
                    log.Debug("添加完成");
                }
            }
            else
            {
                addMQTTInstance.Shutdown();
            }
            return mqttId;
        }
    }
}

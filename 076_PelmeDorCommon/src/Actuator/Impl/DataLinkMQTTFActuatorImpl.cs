/*
 * Deletes an MQTT entry by relaying a string parameter to /Business/MQTT/DeleteMQTT inside a task
 * window. A task instance holding a UI worker and a main worker is run first. The request is then
 * sent under the lock TTLockHelper returns for that instance. The logger proxy is bound to the
 * task page while the request runs. The method returns nothing, and failures are only logged, so
 * callers can't tell whether the delete succeeded.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "DataLinkMQTTFActuator", Type = typeof(IDataLinkMQTTFActuator))]
    public class DataLinkMQTTFActuatorImpl : IDataLinkMQTTFActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Shared proxy, temporarily bound to this task's page.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteMQTT(string param)
        {
            log.Debug("删除MQTT...");
            ITTInstance deleteMQTTInstance = new TTInstanceImpl();
            ITTUIWorker deleteMQTTUIWorker = new TTUIWorkerImpl();
            deleteMQTTUIWorker.OnCreateUI = () =>
            {
                return new DeleteMQTTTaskPage();
            };
            deleteMQTTInstance.AddObject(deleteMQTTUIWorker);
            ITTMainWorker deleteMQTTTask = new TTMainWorkerImpl();
            deleteMQTTInstance.AddObject(deleteMQTTTask);
            deleteMQTTInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(deleteMQTTInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    // Set before the request and reset to null after it. The order keeps the proxy
                    // tied to the page only during the call.
                    LoggerGUI.LoggerGUI = deleteMQTTUIWorker.TaskUI as ILoggerGUI;
                    log.Debug("调用业务模块删除MQTT");
                    ServerClient.CreateRequest("/Business/MQTT/DeleteMQTT", param)
                        .Success(_ =>
                        {
                            log.Debug("业务模块成功删除MQTT");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功删除MQTT");
                        })
                        .Request();
                    LoggerGUI.LoggerGUI = null;
                    deleteMQTTInstance.UpdateStatus("Stop");
                    log.Debug("删除完成");
                }
            }
            else
            {
                // Without a lock, the instance is shut down and the delete is never sent.
                deleteMQTTInstance.Shutdown();
            }
        }
    }
}

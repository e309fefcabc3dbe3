/*
 * Deletes an MQTT entry named by a string payload by sending it to the business module's
 * /Business/MQTT/DeleteMQTT route. DeleteMQTT runs a task with a progress page and a main worker,
 * and sends the request only after the task's lock is obtained. The shared LoggerGUI proxy targets
 * the task page during the request and is cleared afterwards. The task status is then set to
 * "Stop".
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
    /// Registered as the DeleteSytavikMQTTActuator service; the fields below are filled in by the
    /// app container through AppResource.
    /// </summary>
    [AppService(Name = "DeleteSytavikMQTTActuator", Type = typeof(IDeleteSytavikMQTTActuator))]
    public class DeleteSytavikMQTTActuatorImpl : IDeleteSytavikMQTTActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteMQTT(string param)
        {
            log.Debug("删除云启MQTT...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new DeleteSytavikMQTTAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // Without a lock, the task is shut down and the method returns without sending
            // anything; the caller gets no signal of this.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块删除云启MQTT");
                // The string payload is passed through unchanged; any response value is discarded,
                // and errors are logged rather than thrown.
                ServerClient.CreateRequest("/Business/MQTT/DeleteMQTT", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功删除云启MQTT");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功删除云启MQTT");
                    })
                    .Request();
                // Reset so the shared proxy no longer targets this task's page once the request is
                // done.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("删除完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

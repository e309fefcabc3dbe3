/*
 * Exports the Sytavik MQTT TSL variable list by sending the JSON parameter to the business
 * module's TSL export route. ExportVariableList runs a task with a progress page and a main
 * worker, and issues the request only while holding the task's lock. The shared LoggerGUI proxy
 * targets the task page for the duration of the request and is then cleared. Finally, the task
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
    /// Registered as the ExportSytavikMQTTTSLVariableActuator service; the fields below are filled
    /// in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "ExportSytavikMQTTTSLVariableActuator", Type = typeof(IExportSytavikMQTTTSLVariableActuator))]
    public class ExportSytavikMQTTTSLVariableActuatorImpl : IExportSytavikMQTTTSLVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;


        public void ExportVariableList(JToken param)
        {
            log.Debug("导出云启MQTT物模型变量列表...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new ExportSytavikMQTTTSLVariableAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // When the lock is unavailable, the task is shut down and the export is skipped
            // without notice to the caller.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块导出云启MQTT变量列表");
                // Nothing from the response is kept; this method only triggers the export and logs
                // the outcome.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/TSL/ExportVariableList", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功导出云启MQTT变量列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功导出云启MQTT变量列表");
                    })
                    .Request();
                // Reset before stopping so the shared proxy does not keep this task's page as its
                // target.
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("导出完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

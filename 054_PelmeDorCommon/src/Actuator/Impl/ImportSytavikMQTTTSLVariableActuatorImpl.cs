/*
 * Imports a Sytavik MQTT TSL variable list through the business module and returns the resulting
 * JSON token. ImportVariableList wraps the request in a task with a progress page and a main
 * worker. It sends nothing unless the task's lock is obtained. While holding the lock, it points
 * the shared LoggerGUI proxy at the task page and issues the request. It then clears the proxy and
 * sets the task status to "Stop".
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
    /// Registered as the ImportSytavikMQTTTSLVariableActuator service; the fields below are filled
    /// in by the app container through AppResource.
    /// </summary>
    [AppService(Name = "ImportSytavikMQTTTSLVariableActuator", Type = typeof(IImportSytavikMQTTTSLVariableActuator))]
    public class ImportSytavikMQTTTSLVariableActuatorImpl : IImportSytavikMQTTTSLVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;


        public JToken ImportVariableList(JToken param)
        {
            log.Debug("导入云启MQTT物模型变量列表...");

            JToken variableJArray = null;

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new ImportSytavikMQTTTSLVariableAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // Without a lock, the task is shut down and null is returned, with no request made.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return variableJArray;
            }
            lock (taskLock)
            {
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块导入云启MQTT变量列表");
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/TSL/ImportVariableList", param)
                    .Success(variableListObject =>
                    {
                        log.Debug("业务模块成功导入云启MQTT变量列表");
                        // Only JToken payloads are kept; a plain .NET string or other non-JToken
                        // value becomes null.
                        variableJArray = variableListObject as JToken;
                    })
                    .Error(ex =>
                    {
                        // Errors are logged and swallowed, so null is the caller's only failure
                        // signal.
                        log.Error(ex, "业务模块未能成功导入云启MQTT变量列表");
                    })
                    .Request();
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("导入完成");
            }

            // Holds what the Success callback assigned by the end of the lock block, otherwise
            // null.
            return variableJArray;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}

/*
 * Runs a variable-list import as a tracked task that has its own UI page, then forwards the
 * parameter to an event-server request and returns the array that request yields. The task is
 * built and started first, and its lock is fetched. All the work runs while that lock is held. For
 * the length of the request, the shared LoggerGUI proxy points at the task page; it is then
 * cleared and the task is set to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "ImportAliyunMQTTTSLVariableActuator", Type = typeof(IImportAliyunMQTTTSLVariableActuator))]

    public class ImportAliyunMQTTTSLVariableActuatorImpl : IImportAliyunMQTTTSLVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource(@"LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// Returns null if no task lock is obtained, if the request reports an error (which is only
        /// logged), or if the success value is not a JArray.
        /// </summary>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入阿里云MQTT物模型变量列表...");

            JArray variableJArray = null;

            //---------------------------------------------------------------
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker task_worker = new TTUIWorkerImpl();
            // The UI worker gets a factory delegate rather than a page, so the page is created by
            // the task when it needs it.
            task_worker.OnCreateUI = delegate () { return new ImportAliyunMQTTTSLVariableAyncTaskPage(); };
            task.AddObject(task_worker);

            ITTMainWorker main_worker = new TTMainWorkerImpl();
            task.AddObject(main_worker);

            task.Run();
            //---------------------------------------------------------------

            object taskLock = TTLockHelper.GetTaskLock(task);
            // The started task is shut down here because the Stop status below is reached only
            // inside the lock.
            if (taskLock == null)
            {
                task.Shutdown();
                return null;
            }

            lock (taskLock)
            {
                // The cast gives null if the task page does not implement ILoggerGUI.
                LoggerGUI.LoggerGUI = task_worker.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块导入阿里云MQTT变量列表");

                ServerClient.
                    CreateRequest("/Business/MQTT/Aliyun/TSL/ImportVariableList", param).
                    Success(delegate (object variableListObject)
                    {
                        log.Debug("业务模块成功导入阿里云MQTT变量列表");
                        variableJArray = variableListObject as JArray;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "业务模块未能成功导入阿里云MQTT变量列表");
                    }).Request();

                // Cleared after the request so that later logging through the shared proxy no
                // longer goes to this task's page.
                LoggerGUI.LoggerGUI = null;

                task.UpdateStatus(@"Stop");

                log.Debug("导入完成");
            }

            return variableJArray;
        }
    }
}

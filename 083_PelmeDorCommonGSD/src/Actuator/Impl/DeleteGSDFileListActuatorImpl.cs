/*
 * Deletes GSD files through the business module's DeleteFileList endpoint, wrapped in a framework
 * task that shows a waiting page. Before the task runs, its main worker is given an initial result
 * object with Error set to false and an empty ErrorList. Once a task lock is obtained, the request
 * is sent while holding it, with the task's logger GUI attached to the shared LoggerGUI proxy. The
 * proxy is cleared again before the task status is set to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using MessageBox = System.Windows.Forms.MessageBox;

namespace PelmeDor.Common.GSD.Actuator.Impl
{
    [AppService(Name = "DeleteGSDFileListActuator", Type = typeof(IDeleteGSDFileListActuator))]
    public class DeleteGSDFileListActuatorImpl : IDeleteGSDFileListActuator
    {
        NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public Newtonsoft.Json.Linq.JToken DeleteFileList(Newtonsoft.Json.Linq.JToken param)
        {
            this.log.Debug("删除GSD文件列表...");
            JToken resultJToken = null;
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                var uiTask = new DeleteGSDFileListTaskPage();
                return uiTask;
            };
            task.AddObject(taskUIWorker);
            ITTMainWorker taskMainWork = new TTMainWorkerImpl();
            // This object is assigned before AddObject and Run, so the worker already carries the
            // initial state (Error false, an empty ErrorList) when the task starts.
            JToken taskResult = new JObject();
            taskResult["Error"] = false;
            var errorList = new JArray();
            taskResult["ErrorList"] = errorList;
            taskMainWork.TaskResult = taskResult;
            task.AddObject(taskMainWork);
            task.Run();
            var sync = TTLockHelper.GetTaskLock(task);
            if (sync != null)
            {
                lock (sync)
                {
                    var loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
                    this.LoggerGUI.LoggerGUI = loggerGUI;
                    this.log.Debug("调用业务模块删除GSD文件列表");
                    this.ServerClient.CreateRequest("/Business/GSD/DeleteFileList", param).Success((resultObject) =>
                    {
                        this.log.Debug("业务模块成功删除GSD文件列表");
                        // The value returned to the caller comes from the business module, not
                        // from taskResult. A result that is not a JToken leaves resultJToken null.
                        resultJToken = resultObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        this.log.Error(ex, "业务模块未能成功删除GSD文件列表");
                    }).Request();
                    this.LoggerGUI.LoggerGUI = null;
                    task.UpdateStatus("Stop");
                }
            }
            else
            {
                // Without a lock no request is sent, the task is shut down and the method returns
                // null.
                task.Shutdown();
            }

            this.log.Debug("删除完成");
            return resultJToken;
        }
    }
}

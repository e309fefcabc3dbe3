/*
 * Deletes a list of GSD files by sending the given JSON array to the business module while a
 * waiting page runs as a task. A task instance is built from a UI worker, whose factory creates
 * the delete page, and a main worker, and is then started. The task lock decides whether the
 * request happens at all. Inside the lock, the shared logger proxy points at the task's UI during
 * the request; it is then cleared and the task is set to stop.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.Common.GSD.Project.Actuator.Impl
{
    [AppService(Name = "Project.DeleteGSDFileListActuator", Type = typeof(IDeleteGSDFileListActuator))]
    public class DeleteGSDFileListActuatorImpl : IDeleteGSDFileListActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource]
        public IEventServerClient ServerClient;
        
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        
        public JArray DeleteFileList(JArray param)
        {
            log.Debug("删除GSD文件列表...");
            JArray fileJArray = null;
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () =>
            {
                return new DeleteGSDFileListTaskPage();
            };
            instance.AddObject(uiWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);
            instance.Run();
            var lock__ = TTLockHelper.GetTaskLock(instance);
            // With a null lock the instance is shut down, the business module is never called, and
            // the method returns null.
            if (lock__ == null) {
                instance.Shutdown();
            } else {
                lock (lock__) {
                    ILoggerGUI taskLogger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
                    // Log output through the shared proxy goes to this task's page only between
                    // this assignment and the reset to null below.
                    LoggerGUI.LoggerGUI = taskLogger;
                    log.Debug("调用业务模块删除GSD文件列表");
                    // Only the Success callback stores a result, and "as JArray" turns a non-array
                    // reply into null, so a failed or unexpected reply returns null.
                    ServerClient.CreateRequest("/Business/Project/GSD/DeleteFileList", param).Success((fileListObject) =>
                        {
                            log.Debug("业务模块成功删除GSD文件列表");
                            fileJArray = fileListObject as JArray;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功删除GSD文件列表");
                        }).Request();
                    LoggerGUI.LoggerGUI = null;
                    instance.UpdateStatus("Stop");
                }
            }
            log.Debug("删除完成");
            return fileJArray;
        }
    }
}

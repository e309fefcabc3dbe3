/*
 * Fetches the list of unused GSD files from the business module while a waiting page runs as a
 * task. It is built like the delete actuator, with a UI worker that creates the scan page and a
 * main worker, and the task lock gates the request. The only difference is that the request
 * carries no parameter.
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
    [AppService(Name = "Project.ScanGSDFileListActuator", Type = typeof(IScanGSDFileListActuator))]
    public class ScanGSDFileListActuatorImpl : IScanGSDFileListActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource]
        public IEventServerClient ServerClient;
        
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        
        public JArray GetUnusedFileList()
        {
            log.Debug("获取未使用的GSD文件列表...");
            JArray fileJArray = null;
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () =>
            {
                return new ScanGSDFileListTaskPage();
            };
            instance.AddObject(uiWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);
            instance.Run();
            var lock__ = TTLockHelper.GetTaskLock(instance);
            // A null lock shuts the instance down and skips the request, so null is returned.
            if (lock__ == null) {
                instance.Shutdown();
            } else {
                lock (lock__) {
                    ILoggerGUI taskLogger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
                    // The proxy targets the task's UI only until it is reset after the request.
                    LoggerGUI.LoggerGUI = taskLogger;
                    log.Debug("调用业务模块获取为使用的GSD文件列表");
                    // The Success callback is the only place fileJArray is set; an error or a
                    // non-array reply leaves it null.
                    ServerClient.CreateRequest("/Business/Project/GSD/GetUnusedFileList", null).Success((fileListObject) =>
                        {
                            log.Debug("业务模块成功获取为使用的GSD文件列表");
                            fileJArray = fileListObject as JArray;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功获取为使用的GSD文件列表");
                        }).Request();
                    LoggerGUI.LoggerGUI = null;
                    instance.UpdateStatus("Stop");
                }
            }
            log.Debug("获取完成");
            return fileJArray;
        }
    }
}

/*
 * Adds GSD files by running a framework task that shows a waiting page, then forwarding the
 * request to the business module's AddFileList endpoint. The task is started first, and the
 * request is sent only when a task lock can be obtained. The request is made while holding that
 * lock, with the task's logger GUI attached to the shared LoggerGUI proxy for the duration.
 * Afterwards the proxy is detached and the task status is set to Stop.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using MessageBox = System.Windows.Forms.MessageBox;

namespace PelmeDor.Common.GSD.Actuator.Impl
{
    [AppService(Name = "AddGSDFileListActuator", Type = typeof(IAddGSDFileListActuator))]
    public class AddGSDFileListActuatorImpl : IAddGSDFileListActuator
    {
        NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public Newtonsoft.Json.Linq.JToken AddFileList(Newtonsoft.Json.Linq.JToken param)
        {
            this.log.Debug("添加GSD文件列表...");
            // This stays null unless the Success callback runs with a JToken result. Callers
            // therefore receive null on an Error callback, on a non-JToken result, or when no lock
            // was obtained.
            JToken resultJToken = null;
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                var uiTask = new AddGSDFileListTaskPage();
                return uiTask;
            };
            task.AddObject(taskUIWorker);
            ITTMainWorker taskMainWork = new TTMainWorkerImpl();
            task.AddObject(taskMainWork);
            task.Run();
            // A null lock leaves nothing to synchronise on, so the task is shut down and no
            // request is made.
            var sync = TTLockHelper.GetTaskLock(task);
            if (sync != null)
            {
                lock (sync)
                {
                    var loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
                    this.LoggerGUI.LoggerGUI = loggerGUI;
                    this.log.Debug("调用业务模块添加GSD文件列表");
                    this.ServerClient.CreateRequest("/Business/GSD/AddFileList", param).Success((resultObject) =>
                    {
                        this.log.Debug("业务模块成功添加GSD文件列表");
                        resultJToken = resultObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        this.log.Error(ex, "业务模块未能成功添加GSD文件列表");
                    }).Request();
                    this.LoggerGUI.LoggerGUI = null;
                    task.UpdateStatus("Stop");
                }
            }
            else
            {
                task.Shutdown();
            }

            this.log.Debug("添加完成");
            return resultJToken;
        }
    }
}

/*
 * Runs one add-CI operation as a short-lived task. It builds a task instance from a UI worker,
 * whose factory creates an AddCI510SlaveDeviceAyncTaskPage, and a main worker, and starts it. All
 * further work happens under the task's lock: the injected logger proxy is pointed at the task's
 * logger UI, the parameter goes to /Business/CI/AddCustomCIByName over the event-server client,
 * the proxy is cleared and the task is marked Stop. The returned id is whatever the success
 * callback stored, otherwise null.
 */
using NLog;
using LogManager = NLog.LogManager;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(Name = "AddCustomCIByNameActuator", Type = typeof(IAddCustomCIByNameActuator))]
    public class AddCustomCIByNameActuatorImpl : IAddCustomCIByNameActuator
    {
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("GUIStack")] public IGUIStack GUIStack;
        [AppResource("LoggerGUI")] public ILoggerGUIProxy LoggerGUI;

        public string AddCustomCIByName(JToken param)
        {
            log.Debug("添加自定义的从站控制器...");
            string ciId = null;

            ITTInstance taskInstance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = (() => new AddCI510SlaveDeviceAyncTaskPage());
            taskInstance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);
            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // With no lock, the task is shut down and null is returned before any request is sent.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return ciId;
            }

            lock (taskLock)
            {
                var LoggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                this.LoggerGUI.LoggerGUI = LoggerGUI;
                log.Debug("调用业务模块添加自定义的从站控制器");

                ServerClient.CreateRequest("/Business/CI/AddCustomCIByName", param)
                    .Success((ciIdObject) =>
                    {
                        log.Debug("业务模块成功添加自定义的从站控制器");
                        // A result that is not a string leaves ciId null, because of the as cast.
                        ciId = ciIdObject as string;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加自定义的从站控制器");
                    })
                    .Request();

                log.Debug("添加完成");
                // Cleared before Stop so the shared proxy, which the other actuators also inject,
                // does not keep referring to this task's UI.
                this.LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }

            return ciId;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}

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
    [AppService(Name = "AddCustomCPUIOByNameActuator", Type = typeof(IAddCustomCPUIOByNameActuator))]
    public class AddCustomCPUIOByNameActuatorImpl : IAddCustomCPUIOByNameActuator
    {
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("GUIStack")] public IGUIStack GUIStack;
        [AppResource("LoggerGUI")] public ILoggerGUIProxy LoggerGUI;

        public void AddCustomCPUIOByName(JToken param)
        {
            // Runs one add-CPUIO operation as a short-lived task. It builds a task instance from a
            // UI worker that creates an AddCPUIOTaskPage and a main worker, then starts it. Under
            // the task's lock it points the injected logger proxy at the task's logger UI and
            // sends the JSON parameter to /Business/CPU/AddCustomCPUIOByName. It then clears the
            // proxy and marks the task Stop. The outcome is only logged, and nothing is returned.
            log.Debug("添加自定义CPUIO...");

            ITTInstance taskInstance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = (() => new AddCPUIOTaskPage());
            taskInstance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);
            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // If no lock is returned, the task is shut down and no request is sent.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (taskLock)
            {
                var LoggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                this.LoggerGUI.LoggerGUI = LoggerGUI;
                log.Debug("调用业务模块添加自定义CPUIO");

                ServerClient.CreateRequest("/Business/CPU/AddCustomCPUIOByName", param)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功添加自定义CPUIO");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加自定义CPUIO");
                    })
                    .Request();

                log.Debug("添加完成");
                // Cleared before Stop so the proxy shared with the other actuators stops pointing
                // at this task's UI.
                this.LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}

/*
 * Runs the add-CPU-IO-by-name request as a tracked task with a waiting page. It builds a task
 * instance from a UI worker and a main worker, runs it, and takes the task's lock object. Without
 * a lock object it shuts the instance down and returns. Under the lock it points the shared logger
 * proxy at the task page, forwards the JSON parameter to the business module, logs the outcome,
 * detaches the proxy and sets the status to Stop.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(
        Name = "AddCPUIOByNameActuator",
        Type = typeof(IAddCPUIOByNameActuator)
    )]
    public class AddCPUIOByNameActuatorImpl : IAddCPUIOByNameActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        public void AddCPUIOByName(JToken param)
        {
            log.Debug("根据名称添加CPU IO...");

            ITTInstance ttInstance = new TTInstanceImpl();

            ITTUIWorker ttuiWorker = new TTUIWorkerImpl();
            // The page is built through a factory delegate, so the UI worker decides when it is
            // created.
            ttuiWorker.OnCreateUI = () => new AddCPUIOTaskPage();
            ttInstance.AddObject(ttuiWorker);

            ITTMainWorker ttMainWorker = new TTMainWorkerImpl();
            ttInstance.AddObject(ttMainWorker);

            ttInstance.Run();
            object taskObject = TTLockHelper.GetTaskLock(ttInstance);
            // With no lock object there is nothing to guard, so the instance that was just started
            // is shut down before returning.
            if (taskObject == null)
            {
                ttInstance.Shutdown();
                return;
            }
            lock (taskObject)
            {
                ILoggerGUI ttReporterGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ttInstance);

                // Set before the request so log output produced while it runs reaches this task's
                // page.
                LoggerGUI.LoggerGUI = ttReporterGUI;

                log.Debug("调用业务模块添加CPU IO");
                ServerClient
               .CreateRequest("/Business/CPU/AddCPUIOByName", param)
               .Success(_ =>
               {
                   log.Debug("业务模块成功添加通道控制器");
               })
               .Error(ex =>
               {
                   log.Error(ex, "业务模块未能成功添加CPU IO");
               })
               .Request();

                // Cleared once the request call returns, so the proxy no longer refers to this
                // task's page.
                LoggerGUI.LoggerGUI = null;

                log.Debug("添加完成");

                // Marks the task finished whether the success or the error callback ran.
                ttInstance.UpdateStatus("Stop");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}

/*
 * Runs the add-controller request as a tracked task with a waiting page. It builds a task instance
 * from a UI worker and a main worker, runs it, and takes the task's lock object. Without a lock
 * object it shuts the instance down and returns. Under the lock it points the shared logger proxy
 * at the task page, sends the parameter to the business module, logs the outcome, detaches the
 * proxy and sets the status to Stop.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(
        Name = "AddCPUActuator",
        Type = typeof(IAddCPUActuator)
    )]
    public class AddCPUActuatorImpl : IAddCPUActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        public void AddCPUByName(string param)
        {
            log.Debug("添加控制器设备...");

            ITTInstance ttInstance = new TTInstanceImpl();

            ITTUIWorker ttuiWorker = new TTUIWorkerImpl();
            // The page is built through a factory delegate, so the UI worker decides when it is
            // created.
            ttuiWorker.OnCreateUI = () => new AddCPUTaskPage();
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

                log.Debug("调用业务模块添加控制器设备");
                ServerClient
               .CreateRequest("/Business/CPU/AddCPUByName", param)
               .Success(_ =>
               {
                   log.Debug("业务模块成功添加控制器设备");
               })
               .Error(ex =>
               {
                   log.Error(ex, "业务模块未能成功添加控制器设备");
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

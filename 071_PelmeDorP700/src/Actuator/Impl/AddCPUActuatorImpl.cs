/*
 * Adds a CPU device by name while a progress dialog is shown. AddCPUByName builds a task instance
 * from a UI worker that creates an AddCPUTaskPage and from a main worker, runs it, and then takes
 * the task's lock. Under that lock it points the injected logger proxy at the task's logger UI and
 * sends the business request with the string parameter. It then clears the proxy and sets the task
 * status to "Stop".
 */
using NLog;

using Mimevan.Tools.CSS.Local;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Name = "AddCPUActuator", Type = typeof(IAddCPUActuator))]
    public class AddCPUActuatorImpl : IAddCPUActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void AddCPUByName(string param)
        {
            log.Debug("添加控制器设备...");

            ITTInstance TI = new TTInstanceImpl();

            ITTUIWorker UIW = new TTUIWorkerImpl();
            UIW.OnCreateUI = () =>
            {
                return new AddCPUTaskPage();
            };
            TI.AddObject(UIW);

            ITTMainWorker MTW = new TTMainWorkerImpl();
            TI.AddObject(MTW);
            TI.Run();

            // When no task lock is returned, the instance is shut down and the method returns
            // before any request is sent.
            object TaskLock = TTLockHelper.GetTaskLock(TI);
            if (TaskLock == null)
            {
                TI.Shutdown();
                return;
            }

            lock(TaskLock)
            {
                ILoggerGUI SubLogger = TTUIHelper.GetTaskUI<ILoggerGUI>(TI);
                LoggerGUI.LoggerGUI = SubLogger;

                log.Debug("调用业务模块添加控制器设备");
        
                // Success and error are only logged. Neither one changes how the method returns or
                // the status set below.
                ServerClient.CreateRequest("/Business/CPU/AddCPUByName", param).
                Success(_ =>
                {
                    log.Debug("业务模块成功添加控制器设备");
                }).
                Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功添加控制器设备");
                }).
                Request();

                // Clearing comes before the status change, so the proxy holds this task's logger
                // UI only around the request.
                LoggerGUI.LoggerGUI = null;

                log.Debug("添加完成");

                TI.UpdateStatus("Stop");

                return;
            }
        }
        
    }
}

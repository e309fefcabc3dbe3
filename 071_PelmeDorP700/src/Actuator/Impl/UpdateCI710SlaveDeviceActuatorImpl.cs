/*
 * Updates a CI710 slave device from a JSON token while a progress dialog is shown. UpdateDevice
 * runs a task instance made of a UI worker, which creates an UpdateCI710SlaveDeviceAyncTaskPage,
 * and a main worker, then takes the task's lock. Under the lock it points the injected logger
 * proxy at the task's logger UI for the business request, clears it, and sets the task to "Stop".
 * An error reported by the request is rethrown to the caller inside a new exception.
 */
using NLog;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Names = new string[] { "UpdateCI710SlaveDeviceActuator" }, Types = new System.Type[] { typeof(IUpdateCI710SlaveDeviceActuator) })]
    public class UpdateCI710SlaveDeviceActuatorImpl : IUpdateCI710SlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        // The token goes to the request exactly as it arrived; its contents are neither read nor
        // checked here.
        public void UpdateDevice(JToken param)
        {
            ITTInstance TI = new TTInstanceImpl();

            ITTUIWorker UIW = new TTUIWorkerImpl();
            UIW.OnCreateUI = () =>
            {
                return new UpdateCI710SlaveDeviceAyncTaskPage();
            };
            TI.AddObject(UIW);

            ITTMainWorker MTW = new TTMainWorkerImpl();
            TI.AddObject(MTW);
            TI.Run();

            object TaskLock = TTLockHelper.GetTaskLock(TI);
            // With no lock, the instance is shut down and the token is never sent.
            if (TaskLock == null)
            {
                TI.Shutdown();
                return;
            }

            lock (TaskLock)
            {
                ILoggerGUI SubLogger = TTUIHelper.GetTaskUI<ILoggerGUI>(TI);
                LoggerGUI.LoggerGUI = SubLogger;

                log.Debug("调用业务模块修改CI710从站设备");

                // A failure is logged here and passed on to the caller once the task has stopped,
                // so its dialog stays open and tells the user.
                System.Exception failure = null;
                ServerClient.CreateRequest("/Business/Slave/CI710/UpdateDevice", param).
                Success(_ =>
                {
                    log.Debug("业务模块成功修改CI710从站设备");
                }).
                Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功修改CI710从站设备");
                    failure = ex;
                }).
                Request();

                LoggerGUI.LoggerGUI = null;

                TI.UpdateStatus("Stop");
                // The thrown exception carries the request's error as its InnerException. Leaving
                // the lock block by a throw still releases the task lock.
                if (failure != null)
                {
                    throw new System.Exception("业务模块未能成功修改CI710从站设备", failure);
                }

                return;
            }
        }
    }
}

/*
 * Deletes a CI710 slave device by sending the caller's string to
 * /Business/Slave/CI710/DeleteDevice inside a progress task. The method builds a task through
 * TTFactory, adds a UI worker that creates the delete page and a main worker, and runs it. It then
 * asks for the task's lock object; when that is null the task is shut down and nothing is sent.
 * While the lock is held, the shared LoggerGUI proxy points at the task's logger UI. After the
 * request, the proxy is cleared and the task status becomes Stop.
 */
using System;
using PelmeDor.P700.Actuator;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using static TorvoLin.Common.TATK.TTFactory;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Names = new string[] { "DeleteCI710SlaveDeviceActuator" },
        Types = new Type[] { typeof(IDeleteCI710SlaveDeviceActuator) })]
    public class DeleteCI710SlaveDeviceActuatorImpl : IDeleteCI710SlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteDevice(string param)
        {
            log.Debug("删除CI710从站设备...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new DeleteCI710SlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // The lock is requested only after Run, and a missing lock aborts the whole operation.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // The proxy now targets this task's UI, and every exit from this block below
                // resets it to null.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块删除CI710从站设备");                

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功删除CI710从站设备");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功删除CI710从站设备");
                };

                // Success and failure are only logged, and DeleteDevice returns normally in both
                // cases.
                ServerClient.CreateRequest("/Business/Slave/CI710/DeleteDevice", param).Success(success).Error(error).Request();

                log.Debug("删除完成");

                // Clearing the proxy keeps it from pointing at a task that is about to stop.
                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }

    }
}

/*
 * Deletes a CM710 slave device by posting the caller's string to
 * /Business/Slave/CM710/DeleteDevice while a progress task is shown. A TTFactory task gets a UI
 * worker whose page is created on demand, plus a main worker, and is started. Without a task lock
 * the task is shut down and the method returns early. Under the lock the injected LoggerGUI proxy
 * is bound to the task's logger UI for the duration of the request. Afterwards it is unbound and
 * the task is set to Stop.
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
    [AppService(Names = new string[] { "DeleteCM710SlaveDeviceActuator" },
        Types = new Type[] { typeof(IDeleteCM710SlaveDeviceActuator) })]
    public class DeleteCM710SlaveDeviceActuatorImpl : IDeleteCM710SlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteDevice(string param)
        {
            log.Debug("删除CM710从站设备...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new DeleteCM710SlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // Run must come first; the lock is read from the running task.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // This binds the shared proxy to this task only; it is set back to null before the
                // lock is released.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块删除CM710从站设备");
                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功删除CM710从站设备");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功删除CM710从站设备");
                };

                // Both callbacks only write to the log, so a failed delete still reaches the Stop
                // status below.
                ServerClient.CreateRequest("/Business/Slave/CM710/DeleteDevice", param).Success(success).Error(error).Request();

                log.Debug("删除完成");

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }

    }
}

/*
 * Updates a CM720 slave device by sending the caller's JSON token to
 * /Business/Slave/CM720/UpdateDevice inside a progress task. A TTFactory task gets a UI worker for
 * the update page and a main worker, and is run. If the task has no lock object, it is shut down
 * and the method returns quietly. Inside the lock the shared LoggerGUI proxy is pointed at the
 * task's logger UI while the request is made. Unlike the other update actuators, an error passed
 * to the Error callback is kept and rethrown as a wrapped exception. This happens only after the
 * proxy is cleared and the task status is Stop.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using static TorvoLin.Common.TATK.TTFactory;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Names = new string[] { "UpdateCM720SlaveDeviceActuator" },
        Types = new Type[] { typeof(IUpdateCM720SlaveDeviceActuator) })]
    public class UpdateCM720SlaveDeviceActuatorImpl : IUpdateCM720SlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateDevice(JToken param)
        {
            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new UpdateCM720SlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // A null lock returns without an exception, so only a failed request is reported to
            // the caller.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // Binding the shared proxy here is undone before any exception is thrown below.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块修改CM720从站设备");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功修改CM720从站设备");
                };

                // The Error callback captures this local, and it stays null when only Success
                // runs.
                Exception failure = null;
                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改CM720从站设备");
                    failure = ex;
                };

                // The task is marked Stop after this call either way; a failure is then passed on
                // to the caller, whose dialog stays open and tells the user.
                ServerClient.CreateRequest("/Business/Slave/CM720/UpdateDevice", param).Success(success).Error(error).Request();

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
                // The throw comes after cleanup, so the task is already stopped and the proxy is
                // null when the exception leaves the lock, with the original error as its inner
                // exception.
                if (failure != null)
                {
                    throw new Exception("业务模块未能成功修改CM720从站设备", failure);
                }
            }
        }
    }
}

/*
 * Updates a CM710 slave device by sending the caller's JSON token to
 * /Business/Slave/CM710/UpdateDevice while a progress task is shown. The method creates a
 * TTFactory task, adds a UI worker that creates the update page and a main worker, and runs it.
 * Without a task lock the task is shut down and nothing is sent. Inside the lock the injected
 * LoggerGUI proxy is bound to the task's logger UI for the request, then unbound, and the task
 * status is set to Stop.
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
    [AppService(Names = new string[] { "UpdateCM710SlaveDeviceActuator" },
        Types = new Type[] { typeof(IUpdateCM710SlaveDeviceActuator) })]
    public class UpdateCM710SlaveDeviceActuatorImpl : IUpdateCM710SlaveDeviceActuator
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
            uiWorker.OnCreateUI = () => new UpdateCM710SlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // This depends on the task already running, and a missing lock ends the call early.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // The proxy is shared, so binding it here must be paired with the reset to null
                // below.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块修改CM710从站设备");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功修改CM710从站设备");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改CM710从站设备");
                };

                // The token is forwarded as received; success and failure are only logged.
                ServerClient.CreateRequest("/Business/Slave/CM710/UpdateDevice", param).Success(success).Error(error).Request();

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }
    }
}

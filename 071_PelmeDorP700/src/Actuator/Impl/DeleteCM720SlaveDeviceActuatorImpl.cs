/*
 * Deletes a CM720 slave device by sending the caller's string to
 * /Business/Slave/CM720/DeleteDevice during a progress task. The method creates a TTFactory task,
 * attaches a UI worker for the delete page and a main worker, and runs it. It then takes the
 * task's lock, and when that lock is null it shuts the task down and returns without a request.
 * Inside the lock the shared LoggerGUI proxy is redirected to the task's logger UI. After the
 * request the proxy is cleared and the task is marked Stop.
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
    [AppService(Names = new string[] { "DeleteCM720SlaveDeviceActuator" },
        Types = new Type[] { typeof(IDeleteCM720SlaveDeviceActuator) })]
    public class DeleteCM720SlaveDeviceActuatorImpl : IDeleteCM720SlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteDevice(string param)
        {
            log.Debug("删除CM720从站设备...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new DeleteCM720SlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // A null result here ends the call with Shutdown and skips every later step.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // The shared proxy points at this task's UI only between here and the reset to
                // null.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块删除CM720从站设备");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功删除CM720从站设备");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功删除CM720从站设备");
                };

                // Errors are logged but not rethrown, so callers cannot tell a failed delete from
                // a successful one.
                ServerClient.CreateRequest("/Business/Slave/CM720/DeleteDevice", param).Success(success).Error(error).Request();

                log.Debug("删除完成");

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }

    }
}

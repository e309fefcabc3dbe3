/*
 * Deletes a ModBus slave device by sending the caller's string to
 * /Business/Slave/ModBus/DeleteDevice inside a progress task. A TTFactory task is given a UI
 * worker that lazily builds the delete page and a main worker, and is then run. Its lock object
 * guards the rest; when none is returned the task is shut down and no request is made. While
 * locked, the shared LoggerGUI proxy targets the task's logger UI. After the request the proxy is
 * reset and the task is set to Stop.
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
    [AppService(Names = new string[] { "DeleteModBusSlaveDeviceActuator" },
        Types = new Type[] { typeof(IDeleteModBusSlaveDeviceActuator) })]
    public class DeleteModBusSlaveDeviceActuatorImpl : IDeleteModBusSlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteDevice(string param)
        {
            log.Debug("删除ModBus从站设备...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new DeleteModBusSlaveDeviceAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // A null lock shuts the task down, and no request is sent.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // The injected proxy is shared, so it is bound to this task's UI only while the
                // lock is held.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块删除ModBus从站设备");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功删除ModBus从站设备");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功删除ModBus从站设备");
                };

                // Failures are logged only, and the same completion path follows either way.
                ServerClient.CreateRequest("/Business/Slave/ModBus/DeleteDevice", param).Success(success).Error(error).Request();

                log.Debug("删除完成");

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }

    }
}

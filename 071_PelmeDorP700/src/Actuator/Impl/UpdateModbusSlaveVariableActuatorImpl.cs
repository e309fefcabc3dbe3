/*
 * Updates a Modbus slave variable list by sending the caller's JSON token to
 * /Business/Slave/ModBus/UpdateVariableList while a progress task runs. It registers through the
 * single-name form of AppService rather than the Names and Types arrays used by the other
 * actuators. A TTFactory task gets a UI worker for the variable-list page and a main worker, and
 * is started. Without a task lock the task is shut down and the update is skipped. Inside the lock
 * the shared LoggerGUI proxy targets the task's logger UI for the request, then it is cleared and
 * the task is set to Stop.
 */
using System;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin;
using static TorvoLin.Common.TATK.TTFactory;
using System.Windows.Forms;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Name="UpdateModbusSlaveVariableActuator",Type =typeof(IUpdateModbusSlaveVariableActuator))]
    public class UpdateModbusSlaveVariableActuatorImpl : IUpdateModbusSlaveVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改Modbus从站变量列表...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new UpdateModbusSlaveVariableListAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // The lock comes from the running task, and a null value shuts it down with no request
            // sent.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if (lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock (lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // The injected proxy is shared, so it is bound here and reset to null after the
                // request.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块修改Modbus从站变量列表");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功修改Modbus从站变量列表");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改Modbus从站变量列表");
                    // The dialog text is the fixed prefix followed by the exception message, and
                    // the user must close the box before this callback returns.
                    MessageBox.Show("业务模块未能成功修改Modbus从站变量列表: " + ex.Message);
                };

                // The error callback also tells the user. Stop is set whether the request succeeds or fails.
                ServerClient.CreateRequest("/Business/Slave/ModBus/UpdateVariableList", param).Success(success).Error(error).Request();

                log.Debug("修改完成");

                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }
    }
}

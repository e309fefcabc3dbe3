/*
 * Replaces the variable list of a ModBus slave. It runs a task instance with a variable-list page
 * and a main worker, then takes the task lock. The logger proxy targets the task UI while the JSON
 * list is sent to the business module. Unlike the other actuators, a failure here is also shown to
 * the user in a message box. The proxy is cleared and the task stopped at the end.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.P500.Actuator.Impl {

    [AppService(Name = "UpdateModbusSlaveVariableActuator", Type = typeof(IUpdateModbusSlaveVariableActuator))]

    /// <summary>
    /// Modbus变量相关
    /// </summary>
    public class UpdateModbusSlaveVariableActuatorImpl : IUpdateModbusSlaveVariableActuator {
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// param carries the whole variable list as a JToken and is forwarded to the request
        /// unchanged.
        /// </summary>
        public void UpdateVariableList(JToken param) {
            log.Debug("修改Modbus从站变量列表...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new UpdateModbusSlaveVariableListAyncTaskPage();
            ins.AddObject(uiw);
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // With no task lock the instance is shut down, and the list is not sent.
            if (lockObj == null) {
                ins.Shutdown();
            } else {
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    // The shared proxy points at this task's UI only between this assignment and
                    // the reset below.
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块修改Modbus从站变量列表");

                    ServerClient.CreateRequest("/Business/Slave/ModBus/UpdateVariableList", param)
                        .Success((o) => {
                            log.Debug("业务模块成功修改Modbus从站变量列表");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功修改Modbus从站变量列表");
                            // Shows the exception message to the user after logging it; the
                            // success path shows nothing.
                            MessageBox.Show("业务模块未能成功修改Modbus从站变量列表: " + ex.Message);
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("修改完成");

                    // Marks the task stopped as the last step inside the lock.
                    ins.UpdateStatus("Stop");
                }
            }
        }
    }
}

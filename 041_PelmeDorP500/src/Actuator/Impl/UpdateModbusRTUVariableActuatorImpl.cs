/*
 * Runs the variable-list update inside a task instance that shows a waiting page. A UI worker that
 * builds the page and a main worker are added, and the instance is run. The task's lock is then
 * taken, the business request is sent, and the instance's status is set to Stop while the lock is
 * still held.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator.Impl
{
    /// <summary>
    /// Replaces a Modbus RTU device's variable list through the business service while a waiting page shows.
    /// </summary>
    [AppService(Name = "UpdateModbusRTUVariableActuator", Type = typeof(IUpdateModbusRTUVariableActuator))]
    public class UpdateModbusRTUVariableActuatorImpl : IUpdateModbusRTUVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected client that carries the request to the business module; it must be set before
        /// UpdateVariableList is called.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改ModbusRTU设备的变量列表...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new UpdateModbusRTUVariableListAyncTaskPage();
            ins.AddObject(uiw);
            ins.AddObject(new TTMainWorkerImpl());
            ins.Run();
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // Null means no lock was obtained for this instance: the instance is shut down and no
            // request is sent.
            if (lockObj == null)
            {
                ins.Shutdown();
                return;
            }
            lock (lockObj)
            {
                // Success and failure are only logged, and the status update below follows in both
                // cases.
                ServerClient.CreateRequest("/Business/P500PLC/ModbusRTU/UpdateVariableList", param)
                    .Success(o => log.Debug("业务模块成功修改ModbusRTU设备的变量列表"))
                    .Error(ex => log.Error(ex, "业务模块未能成功修改ModbusRTU设备的变量列表"))
                    .Request();
                ins.UpdateStatus("Stop");
            }
        }
    }
}

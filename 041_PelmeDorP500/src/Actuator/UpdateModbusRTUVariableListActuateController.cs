/*
 * Exposes an update of a ModbusRTU device's variable list as a callable URI. It hands the incoming
 * JSON straight to the actuator service held in DeviceService, with no checks or logging of its
 * own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Actuator
{
    /// <summary>
    /// 修改ModbusRTU设备的变量列表的动作控制器
    /// </summary>
    [AppController("/Actuator/P500PLC/ModbusRTU")]
    public class UpdateModbusRTUVariableListActuateController
    {
        /// <summary>
        /// 修改ModbusRTU的变量列表的动作
        /// </summary>
        [AppResource("UpdateModbusRTUVariableActuator")]
        public IUpdateModbusRTUVariableActuator DeviceService;

        /// <summary>
        /// 修改ModbusRTU的变量列表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JToken param)
        {
            // Nothing in this class assigns DeviceService, so it must be set before the first
            // call; the payload goes on unchanged.
            DeviceService.UpdateVariableList(param);
        }
    }
}

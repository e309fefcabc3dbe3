/*
 * Business-side endpoint for replacing the variable list of a ModbusRTU device, passing the JSON
 * payload to the variable business service.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Entity;
using PelmeDor.P500.Service;
using PelmeDor.P500.Service.Impl;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Modbus变量的业务控制器
    /// </summary>
    [AppController("/Business/P500PLC/ModbusRTU")]
    public class ModbusRTUVariableBusinessController
    {
        /// <summary>
        /// Modbus变量的业务服务
        /// </summary>
        [AppResource("ModbusRTUVariableBusinessService")]
        public IModbusRTUVariableBusinessService VariableService;

        /// <summary>
        /// 修改ModbusRTU设备的变量列表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JToken param)
        {
            // No result is returned, so the caller learns of a failure only through an exception
            // thrown by the service.
            VariableService.UpdateVariableList(param);
        }
    }
}

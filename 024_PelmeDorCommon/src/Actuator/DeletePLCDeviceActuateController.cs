/*
 * Routes "DeleteDevice" under "/Actuator/PLC" to the DeletePLCDeviceActuator resource with the
 * device Id string, and returns nothing to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Actuator 
{
    /// <summary>
    /// PLC设备执行机构控制器
    /// </summary>
    [AppController("/Actuator/PLC")]
    public class DeletePLCDeviceActuateController
    {
        /// <summary>
        /// 删除PLC设备执行机构
        /// </summary>
        [AppResource("DeletePLCDeviceActuator")]
        public IDeletePLCDeviceActuator DeviceService;
        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">PLC设备Id</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            // This is a different route from "/PLC/DeleteDevice" in PLCDeviceController, which
            // goes to PLCDeviceService instead.
            DeviceService.DeleteDevice(param);
        }
    }
}

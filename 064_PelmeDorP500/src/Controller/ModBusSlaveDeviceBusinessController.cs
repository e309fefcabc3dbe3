namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P500.Service;

    /// <summary>
    /// ModBus类型的从站设备的修改、删除页面 - 控制器
    /// </summary>
    [AppController("/Business/Slave/ModBus")]
    public class ModBusSlaveDeviceBusinessController
    {
        /// <summary>
        /// ModBus类型的从站设备的业务服务
        /// </summary>
        [AppResource("ModBusSlaveDeviceBusinessService")]
        public IModBusSlaveDeviceBusinessService DeviceService;

        /// <summary>
        /// 修改从站设备实例
        /// </summary>
        /// <param name="param">请求参数{"Name": "DD1", "DeviceName":"设备1","Type": "ModBusRru_RTU",  "PLC_Address": 2}</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            // Updates a ModBus slave; the request carries the protocol type and the PLC address.
            this.DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 删除ModBus类型的从站设备
        /// </summary>
        /// <param name="param">请求参数：{"Name": "C1"}</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            // The parameter is a plain name string; it is forwarded to the service unchanged.
            this.DeviceService.DeleteDevice(param);
        }
    }
}

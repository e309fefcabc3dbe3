namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P500.Service;

    /// <summary>
    /// 从站设备的增删改页面
    /// </summary>
    [AppController("/Business/Slave")]
    public class SlaveDeviceBusinessController
    {
        /// <summary>
        /// 从站设备的业务服务
        /// </summary>
        [AppResource("SlaveDeviceBusinessService")]
        public ISlaveDeviceBusinessService DeviceService;

        /// <summary>
        /// 根据名称添加从站设备
        /// </summary>
        /// <param name="param">请求参数{"Name": "C1","DeviceName":"设备1", "DeviceType": "CI510_PPI" }</param>
        /// <returns>请求响应：请求是否被成功受理了{"Name":"C1","Result": "Ok"}</returns>
        [AppUri("AddDeviceByName")]
        public String AddDeviceByName([AppParameter] JToken param)
        {
            // Adds a device by its type name and returns a result string the caller checks for
            // acceptance.
            return this.DeviceService.AddDeviceByName(param);
        }

        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param">请求参数{"Name": "C1","DeviceName":"设备1","Type": "CI510_PPI",  "PLC_Address": 2 }</param>
        /// <returns>请求响应：请求是否被成功受理了{"Name":"C1","Result": "Ok"}</returns>
        [AppUri("AddDevice")]
        public String AddDevice([AppParameter] JToken param)
        {
            // Unlike AddDeviceByName, this request carries the PLC address directly.
            return this.DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 修改从站设备实例
        /// </summary>
        /// <param name="param">请求参数{"Name": "C1","DeviceName":"设备1","Type": "CI510_PPI",  "PLC_Address": 2 }</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            // Forwards the changed instance fields to the service without checking them here.
            this.DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="param">请求参数：{"Name": "C1"}</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            // The parameter is the device name as a plain string, not a JSON object.
            this.DeviceService.DeleteDevice(param);
        }
    }
}

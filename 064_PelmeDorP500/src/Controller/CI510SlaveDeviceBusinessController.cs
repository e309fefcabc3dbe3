namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P500.Service;

    /// <summary>
    /// CI510类型的从站设备的增删改页面 - 控制器
    /// </summary>
    [AppController("/Business/Slave/CI510")]
    public class CI510SlaveDeviceBusinessController
    {
        /// <summary>
        /// CI类型的从站设备的业务服务
        /// </summary>
        [AppResource("CI510SlaveDeviceBusinessService")]
        public ICI510SlaveDeviceBusinessService DeviceService;

        /// <summary>
        /// 添加IO模块到CI510类型的从站设备
        /// </summary>
        /// <param name="param">请求参数{"Name": "CI1","DeviceName":"从站1", "IOList":["DI1", "DO1", "DI2", "DO2"] }</param>
        [AppUri("AddIO")]
        public void AddIO([AppParameter] JToken param)
        {
            // IOList names the IO modules to add to the device given by Name.
            this.DeviceService.AddIO(param);
        }

        /// <summary>
        /// 修改CI510类型的从站设备实例
        /// </summary>
        /// <param name="param">请求参数{"Name": "CI1","DeviceName":"设备1","IOList":["DI1", "DO1", "DI2", "DO2"] }</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            // The whole IO list is sent with the update, not only the changed entries.
            this.DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 删除CI510类型的从站设备
        /// </summary>
        /// <param name="param">请求参数：{"Name": "C1"}</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            // The parameter is a plain string even though the doc comment shows a JSON object.
            this.DeviceService.DeleteDevice(param);
        }
    }
}

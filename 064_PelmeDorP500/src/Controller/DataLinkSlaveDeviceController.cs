/*
 * Deletes a hub slave device under "/DataLink/SlaveDevice". The request string goes to the service
 * bound to DeviceService, which does all the work.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 枢纽BUS上所有智能设备列表，增加、删除页面 控制器
    /// </summary>
    [AppController("/DataLink/SlaveDevice")]
    public class DataLinkSlaveDeviceController
    {
        /// <summary>
        /// 枢纽的从站设备的服务
        /// </summary>
        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService DeviceService;

        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="param">请求参数：{"Name": "C1"}</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            // The string is forwarded without being parsed or checked here, and the method returns
            // no result.
            this.DeviceService.DeleteDevice(param);
        }
    }
}

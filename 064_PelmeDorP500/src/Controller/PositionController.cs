/*
 * Serves the list of positions available on a slave device under "/Slave/Position". The device
 * name is forwarded to the service bound to PositionService, and its array comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// CI053类型的从站设备-位置配置
    /// </summary>
    [AppController("/Slave/Position")]
    public class PositionController
    {
        /// <summary>
        /// CI053类型的从站设备的-位置配置的业务服务
        /// </summary>
        [AppResource("SlaveDevicePositionService")]
        public ISlaveDevicePositionService PositionService;

        /// <summary>
        /// 获取从站设备的位置列表
        /// </summary>
        /// <param name="param">请求参数：从站设备名称</param>
        /// <returns>响应内容[{"Name":"2", "Value":"2"}]</returns>
        [AppUri("GetPositionList")]
        public JArray GetPositionList([AppParameter] String param)
        {
            // The device name is passed on without checks; the service decides the result for an
            // unknown device.
            return this.PositionService.GetPositionList(param);
        }
    }
}

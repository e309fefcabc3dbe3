/*
 * Exposes GetDeviceLog under the /Remoter controller path and passes the request's JSON parameter
 * unchanged to the injected DeviceRemoter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取设备日志远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class GetDeviceLogRemoteController
    {
        [AppResource("GetDeviceLogRemoter")]
        public IGetDeviceLogRemoter DeviceRemoter;

        [AppUri("GetDeviceLog")]
        public void GetDeviceLog([AppParameter] JToken param)
        {
            DeviceRemoter.GetDeviceLog(param);
        }
    }
}

/*
 * Serves GetDevice under /Business/Project/GSD, the same path the file controllers use. It returns
 * whatever JToken the injected device service builds from the string parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD对象模型中的设备接入点与接入点项相关的网络灯服务控制器
    /// </summary>
    [AppController("/Business/Project/GSD")]
    public class TransportGSDDeviceAccessPointItemCBusinessController
    {
        /// <summary>
        /// GSD对象模型中的设备接入点与接入点项相关的网络灯服务业务层接口
        /// </summary>
        [AppResource("Project.TransportGSDDeviceAccessPointItemCBusinessService")]
        public Service.ITransportGSDDeviceAccessPointItemCBusinessService DeviceService;

        /// <summary>
        /// 获取设备的方法
        /// </summary>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] string param)
        {
            // The result type is JToken, so the service may hand back an object, an array or null,
            // and no conversion happens here.
            return DeviceService.GetDevice(param);
        }
    }
}

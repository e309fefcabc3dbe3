/*
 * Fetches a device access point by a string parameter, which is sent as it is to the GetDevice bus
 * route. The token found there is passed to the device access point item A service's GetDevice,
 * which adds file name, module info and text fields. The flow is the same as the GSD identifier
 * lookup, but a missing device is logged as an error.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的传输GSD设备接入点项C服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDDeviceAccessPointItemCService", Type = typeof(ITransportGSDDeviceAccessPointItemCService))]
    public class TransportGSDDeviceAccessPointItemCServiceImpl : ITransportGSDDeviceAccessPointItemCService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 传输GSD设备接入点项A服务
        /// </summary>
        [AppResource("Project.TransportGSDDeviceAccessPointItemAService")]
        public ITransportGSDDeviceAccessPointItemAService DeviceService;

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作的结果</returns>
        public JToken GetDevice(string param)
        {
            log.Debug("获取项目的GSD设备接入点项...");

            JToken result = null;

            #region 获取接入点

            log.Debug("调用数据库模块获取项目的GSD设备接入点项");

            JToken deviceJToken = null;

            ServerClient.CreateRequest("/Project/GSD/GetDevice", param)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD设备接入点项");

                    // A result that is not a JToken leaves deviceJToken null, so it is handled
                    // like a failed request.
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD设备接入点项");
                }).Request();

            // Null here, whether from an error or an empty result, returns null without calling
            // the item A service.
            if (deviceJToken is null)
            {
                log.Error("无法获取项目的GSD设备接入点项");
                log.Debug("获取完成");
                return result;
            }

            #endregion

            // The item A service only reads deviceJToken and returns an extended deep copy.
            result = DeviceService.GetDevice(deviceJToken);

            log.Debug("获取完成");

            return result;
        }
    }
}

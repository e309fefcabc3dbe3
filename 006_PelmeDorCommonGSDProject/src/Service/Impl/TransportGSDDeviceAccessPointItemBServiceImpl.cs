/*
 * Fetches a device access point by GSD identifier. The parameter goes unchanged to the
 * GetDeviceByGSDId bus route, and a token found there is completed by the device access point item
 * A service's GetDevice. Returns null when the bus reports an error or gives no JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的传输GSD设备接入点项B服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDDeviceAccessPointItemBService", Type = typeof(ITransportGSDDeviceAccessPointItemBService))]
    public class TransportGSDDeviceAccessPointItemBServiceImpl : ITransportGSDDeviceAccessPointItemBService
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
        /// 根据GSD标识获取设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作的结果</returns>
        public JToken GetDeviceByGSDId(JToken param)
        {
            log.Debug("获取项目的GSD设备接入点项...");

            JToken result = null;

            #region 获取接入点

            log.Debug("调用数据库模块获取项目的GSD设备接入点项");

            JToken deviceJToken = null;

            ServerClient.CreateRequest("/Project/GSD/GetDeviceByGSDId", param)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD设备接入点项");

                    // Any result that is not a JToken leaves deviceJToken null.
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD设备接入点项");
                }).Request();

            // A missing device here is logged only at debug level, not as an error, and null goes
            // back to the caller.
            if (deviceJToken is null)
            {
                log.Debug("获取完成");
                return result;
            }

            #endregion

            // The returned token is a deep copy with file name, module info and texts added, not
            // the raw bus result.
            result = DeviceService.GetDevice(deviceJToken);

            log.Debug("获取完成");

            return result;
        }
    }
}

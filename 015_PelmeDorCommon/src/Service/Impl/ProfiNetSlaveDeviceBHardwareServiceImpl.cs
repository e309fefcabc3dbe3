/*
 * Fetches a PROFINET slave device record from the business module through the event server,
 * sending the string parameter unchanged. The reply is used only if it is a JToken. Otherwise, as
 * on a request error, the method logs an error and returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET从站设备B硬件服务实现
    /// </summary>
    [AppService(Name = "ProfiNetSlaveDeviceBHardwareService", Type = typeof(IProfiNetSlaveDeviceBHardwareService))]
    public class ProfiNetSlaveDeviceBHardwareServiceImpl: IProfiNetSlaveDeviceBHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 公有方法
        /// <summary>
        /// 业务：获取PROFINET从站设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetDevice(string param)
        {
            log.Debug("获取PROFINET从站设备...");
            JToken deviceJToken = null;

            log.Debug("调用业务模块获取项目的GSD设备接入点项");
            ServerClient.CreateRequest("/Business/Project/GSD/GetDevice", param)
            .Success(deviceObject => {
                log.Debug("业务模块成功获取项目的GSD设备接入点项");
                deviceJToken = deviceObject as JToken;
            })
            .Error(ex => {
                log.Error(ex, "业务模块未能成功获取项目的GSD设备接入点项");
            }).Request();
            if (deviceJToken == null)
            {
                log.Error("无法获取项目的GSD设备接入点项");
            }

            log.Debug("获取完成");

            return deviceJToken;
        }
        #endregion
    }
}

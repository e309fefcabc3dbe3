/*
 * Fetches the real-time (time synchronisation) setting record for a parent Id from
 * /ProfiNet/CPU/Real/Time/GetSettingByParentId and returns null when the request fails. Both the
 * CPU builder and the interface builder attach the result under RealTimeSetting.
 */
#region using

using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

#endregion

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PROFINET控制器设备时间同步构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetCPURealTimeSettingBuilder", Type = typeof(IProfiNetCPURealTimeSettingBuilder))]
    public class ProfiNetCPURealTimeSettingBuilderImpl : IProfiNetCPURealTimeSettingBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET控制器设备时间同步设置
        /// </summary>
        /// <param name="param">查询参数，设备ID</param>
        /// <returns>返回PROFINET控制器设备时间同步设置，若未获取到任何信息则返回null</returns>
        public JToken GetSettingByParentId(string param)
        {
            log.Debug("获取PROFINET控制器设备时间同步设置...");

            // Stays null unless the Success callback assigns it.
            JToken settingJToken = null;

            log.Debug("调用数据库模块获取PROFINET控制器设备时间同步设置");
            // param is sent exactly as given. This method does not check for a null or empty Id
            // itself.
            ServerClient.CreateRequest("/ProfiNet/CPU/Real/Time/GetSettingByParentId", param)
                    .Success((settingObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET控制器设备时间同步设置");
                        // Any JToken reply is accepted, with no check on its shape or fields.
                        settingJToken = settingObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备时间同步设置");
                    })
                    .Request();

            log.Debug("获取完成");

            // Null on an error, on a reply that is not a JToken, or when the reply itself was
            // null.
            return settingJToken;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}

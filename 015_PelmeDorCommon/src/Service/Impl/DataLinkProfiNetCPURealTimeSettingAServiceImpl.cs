/*
 * Stores a ProfiNet controller's time synchronization setting through the database module.
 * AddSetting takes ParentId from its first argument and SendClock and SynchronizationRole from the
 * setting token, sends these three values to "/ProfiNet/CPU/Real/Time/AddSetting", and returns the
 * id string that the success callback reports, or null after logging an error.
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
    /// ProfiNet控制器设备时间同步设置数据关联A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetCPURealTimeSettingAService", Type = typeof(IDataLinkProfiNetCPURealTimeSettingAService))]
    public class DataLinkProfiNetCPURealTimeSettingAServiceImpl : IDataLinkProfiNetCPURealTimeSettingAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加设置
        /// </summary>
        /// <param name="addSettingParam">参数</param>
        /// <param name="settingJToken">设置JSON</param>
        public string AddSetting(JToken addSettingParam, JToken settingJToken)
        {
            log.Debug("添加PROFINET控制器设备时间同步设置...");

            string settingId = null;
            // The parent id comes from the separate parameter object, not from the setting token,
            // so the caller must put it there.
            string parentId = addSettingParam.Value<string>("ParentId");
            string sendClock = settingJToken.Value<string>("SendClock");
            string synchronizationRole = settingJToken.Value<string>("SynchronizationRole");

            log.Debug("调用数据库模块添加PROFINET控制器设备时间同步设置");
            // Only these three fields are forwarded; any other keys in the setting token are left
            // out of the request.
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["SendClock"] = sendClock;
            param2["SynchronizationRole"] = synchronizationRole;

            // settingId is assigned only inside the Success callback; if that has not run by the
            // time Request returns, or the result is not a string, settingId stays null.
            ServerClient.CreateRequest("/ProfiNet/CPU/Real/Time/AddSetting", param2)
                .Success(settingIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET控制器设备时间同步设置");
                    settingId = settingIdObject as string;
                })
                .Error(ex => log.Error(ex, "数据库模块未能成功添加PROFINET控制器设备时间同步设置"))
                .Request();
            // An empty or null id is logged as an error but still returned, so the caller has to
            // handle a null result.
            if (string.IsNullOrEmpty(settingId))
            {
                log.Error("无法添加PROFINET控制器设备时间同步设置");
            }

            log.Debug("添加完成");
            return settingId;
        }
    }
}

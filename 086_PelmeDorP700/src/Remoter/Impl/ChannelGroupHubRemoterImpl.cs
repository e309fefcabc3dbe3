/*
 * Routes a module-list request to the remoter that matches the device type in param. Type "2" goes
 * to the LOC remoter and "3" to the CI710 remoter; any other value is only logged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "ChannelGroupHubRemoter" },
        Types = new Type[] { typeof(IChannelGroupHubRemoter) }
    )]
    public class ChannelGroupHubRemoterImpl : IChannelGroupHubRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LOCRemoter")]
        public ILOCRemoter LOCRemoter;

        [AppResource("CI710ChannelGroupRemoter")]
        public ICI710ChannelGroupRemoter CI710Remoter;

        /// <summary>
        /// 添加模块列表
        /// </summary>
        /// <param name="param"></param>
        public void GetModuleList(JToken param)
        {
            // 从站、本地通道控制器的设备类型
            string deviceType = param.Value<string>("DeviceType");
            // DeviceType wins when present, and LOCType is read only when DeviceType is null or
            // empty. A param with DeviceType "3" and LOCType "2" therefore goes to the CI710
            // remoter.
            if (deviceType == null || deviceType.Length < 1)
            {
                deviceType = param.Value<string>("LOCType");
            }

            // Each chosen remoter reads its own id key from this same param: the LOC remoter reads
            // LOCId, and the CI710 remoter reads DeviceId.
            if (deviceType == "2")
            {
                LOCRemoter.GetModuleList(param);
            }
            else if (deviceType == "3")
            {
                CI710Remoter.GetModuleList(param);
            }
            else
            {
                // No exception is raised for an unknown type, so the caller gets neither modules
                // nor an error.
                log.Error("错误：无法识别的从站设备类型：" + deviceType);
            }
        }
    }
}

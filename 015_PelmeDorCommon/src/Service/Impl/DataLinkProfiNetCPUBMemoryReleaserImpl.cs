/*
 * Looks up a single PROFINET memory group with the memory management module's GetGroupByKey
 * request, keyed by the caller's fields plus Category "ProfiNet". GetGroup returns the group
 * token, or null when the lookup fails or gives no token.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUBMemoryReleaser",
        Type = typeof(IDataLinkProfiNetCPUBMemoryReleaser))]
    public class DataLinkProfiNetCPUBMemoryReleaserImpl : IDataLinkProfiNetCPUBMemoryReleaser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET控制器设备的内存分组...");

            JToken blockJToken = null;

            log.Debug("调用内存管理模块获取PROFINET控制器设备的内存分组");
            // The copy keeps the caller's token free of the added Category, so the caller can
            // reuse the same token.
            var groupJToken = param.DeepClone();
            groupJToken["Category"]="ProfiNet";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", groupJToken)
            .Success(blockObject =>
            {
                log.Debug("内存管理模块成功获取PROFINET控制器设备的内存分组");
                blockJToken = (blockObject as JToken);
            })
            .Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功获取PROFINET控制器设备的内存分组");
            }).Request();

            // A null result is logged as an error but still returned, so callers must check it.
            if (blockJToken == null)
            {
                log.Error("无法获取PROFINET控制器设备的内存分组");
            }

            log.Debug("获取完成");
            return blockJToken;
        }
    }
}

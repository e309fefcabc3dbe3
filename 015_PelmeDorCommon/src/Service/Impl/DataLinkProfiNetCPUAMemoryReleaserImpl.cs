/*
 * Deletes one PROFINET memory group by sending the given string as the payload of the memory
 * management module's DeleteGroup request; callers in this code pass the group's Id.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUAMemoryReleaser",
        Type = typeof(IDataLinkProfiNetCPUAMemoryReleaser))]
    public class DataLinkProfiNetCPUAMemoryReleaserImpl : IDataLinkProfiNetCPUAMemoryReleaser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteGroup(string param)
        {
            log.Debug("删除PROFINET控制器设备的内存分组");
            log.Debug("调用内存管理模块删除PROFINET控制器设备的内存分组");
            // A failure only reaches the Error callback's log entry. The method returns nothing
            // either way, and the completion message is logged whatever the outcome.
            ServerClient.CreateRequest("/TMMM/DeleteGroup", param)
            .Success(_ =>
            {
                log.Debug("内存管理模块成功删除PROFINET控制器设备的内存分组");
            })
            .Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功删除PROFINET控制器设备的内存分组");
            }).Request();
            log.Debug("删除完成");
        }
    }
}

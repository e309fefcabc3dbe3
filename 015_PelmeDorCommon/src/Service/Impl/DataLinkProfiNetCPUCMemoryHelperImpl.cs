/*
 * Finds the current CPU's PROFINET memory group in a given storage area. GetGroupByStorageArea
 * takes the CPU from the CPUA helper and uses its Id as DataId. It then queries GetGroupByKey on
 * DataId, StorageArea and Category "ProfiNet", the same keys the CPUB releaser queries by, and
 * returns the group token or null.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUCMemoryHelper",
        Type = typeof(IDataLinkProfiNetCPUCMemoryHelper))]
    public class DataLinkProfiNetCPUCMemoryHelperImpl : IDataLinkProfiNetCPUCMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetCPUAHelper")]
        public IDataLinkProfiNetCPUAHelper CPUHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();


        public JToken GetGroupByStorageArea(string param)
        {
            log.Debug("获取PROFINET控制器设备的内存分组...");

            JToken blockJToken = null;
            var cpuJToken = CPUHelper.GetCPU();
            // With no CPU, the method returns null at once and skips the error log used for a
            // failed lookup.
            if (cpuJToken == null)
            {
                log.Debug("获取完成");
                return blockJToken;
            }
            var id = cpuJToken.Value<string>("Id");

            log.Debug("调用内存管理模块获取PROFINET控制器设备的内存分组");
            var groupJToken = new JObject();
            groupJToken["DataId"] = id;
            // param is the storage area code; elsewhere in this code "I" marks input groups and
            // "Q" marks output groups.
            groupJToken["StorageArea"] = param;
            groupJToken["Category"] = "ProfiNet";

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

            if (blockJToken == null)
            {
                log.Error("无法获取PROFINET控制器设备的内存分组");
            }

            log.Debug("获取完成");
            return blockJToken;
        }
    }
}

/*
 * Removes both memory groups, input "I" and output "Q", that belong to one data Id. For each area,
 * DeleteGroupByDataId finds the group with the CPUB releaser's GetGroup, then deletes it by its Id
 * with the CPUA releaser's DeleteGroup. The lookup must therefore come before the deletion.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUCMemoryReleaser",
        Type = typeof(IDataLinkProfiNetCPUCMemoryReleaser))]
    public class DataLinkProfiNetCPUCMemoryReleaserImpl : IDataLinkProfiNetCPUCMemoryReleaser
    {
        [AppResource("DataLinkProfiNetCPUAMemoryReleaser")]
        public IDataLinkProfiNetCPUAMemoryReleaser CPUAMemoryReleaser;

        [AppResource("DataLinkProfiNetCPUBMemoryReleaser")]
        public IDataLinkProfiNetCPUBMemoryReleaser CPUBMemoryReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteGroupByDataId(string param)
        {
            log.Debug("删除PROFINET控制器设备的内存分组...");

            log.Debug("获取PORFINET控制器设备的输入内存分组");
            JToken inputJToken = new JObject();
            inputJToken["DataId"] = param;
            inputJToken["StorageArea"] = "I";
            var inputGroupJToken = CPUBMemoryReleaser.GetGroup(inputJToken);
            // A missing input group is skipped rather than treated as an error, and the output
            // group is still processed.
            if (inputGroupJToken != null)
            {
                log.Debug("删除PORFINET控制器设备的输入内存分组");
                // Deletion is by the group's own Id, not by the data Id, which is why the lookup
                // comes first.
                var inputId = inputGroupJToken.Value<string>("Id");
                CPUAMemoryReleaser.DeleteGroup(inputId);
            }

            log.Debug("获取PROFINET控制器设备的输出内存分组");
            JToken outputJToken = new JObject();
            outputJToken["DataId"] = param;
            outputJToken["StorageArea"] = "Q";
            var outputGroupJToken = CPUBMemoryReleaser.GetGroup(outputJToken);
            if (outputGroupJToken != null)
            {
                log.Debug("删除PORFINET控制器设备的输出内存分组");
                // With both groups present, one data Id causes two lookups and two delete
                // requests.
                var outputId = outputGroupJToken.Value<string>("Id");
                CPUAMemoryReleaser.DeleteGroup(outputId);
            }
            log.Debug("删除完成");
        }
    }
}

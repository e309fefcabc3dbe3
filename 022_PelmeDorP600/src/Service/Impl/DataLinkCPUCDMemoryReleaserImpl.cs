using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
	///<summary>
	///控制器设备数据链路的内存释放器-实现器
	///</summary>
	[AppService(Type = typeof(IDataLinkCPUCDMemoryReleaser), Name = "DataLinkCPUCDMemoryReleaser")]
    public class DataLinkCPUCDMemoryReleaserImpl : IDataLinkCPUCDMemoryReleaser
	{
        [AppResource("DataLinkCPUCAMemoryReleaser")]
        public IDataLinkCPUCAMemoryReleaser CPUCAMemoryReleaser;

        [AppResource("DataLinkCPUCBMemoryReleaser")]
        public IDataLinkCPUCBMemoryReleaser CPUCBMemoryReleaser;

        [AppResource("DataLinkCPUCCMemoryReleaser")]
        public IDataLinkCPUCCMemoryReleaser CPUCCMemoryReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除控制器设备的内存分组列表
        /// </summary>
        /// <param name="param">控制器设备ID参数,JSON格式:{"DataId"}</param>
        public void DeleteGroupList(JToken param)
        {
            log.Debug("删除控制器设备的内存分组列表...");

            string deviceId = param.Value<string>("DataId");

            JToken getGroupParam1 = new JObject();
            getGroupParam1["DataId"] = deviceId;
            getGroupParam1["StorageArea"] = "I";
            JToken groupJToken1 = CPUCAMemoryReleaser.GetGroup(getGroupParam1);
            // A null lookup means no group was found for area I, so its deletion is skipped and
            // the Q area is still processed.
            if (groupJToken1 != null)
            {
                string groupId1 = groupJToken1.Value<string>("Id");
                CPUCBMemoryReleaser.DeleteGroup(groupId1);
            }

            JToken getGroupParam2 = new JObject();
            getGroupParam2["DataId"] = deviceId;
            getGroupParam2["StorageArea"] = "Q";
            JToken groupJToken2 = CPUCAMemoryReleaser.GetGroup(getGroupParam2);
            if (groupJToken2 != null)
            {
                string groupId2 = groupJToken2.Value<string>("Id");
                CPUCBMemoryReleaser.DeleteGroup(groupId2);
            }

            // Runs after both group steps, whether or not either group existed.
            CPUCCMemoryReleaser.DeletePointerList(deviceId);

            log.Debug("删除完成");
        }
    }
}

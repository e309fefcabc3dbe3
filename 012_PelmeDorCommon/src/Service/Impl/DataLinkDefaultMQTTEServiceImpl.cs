/*
 * Deletes an MQTT and what hangs off it, in a fixed order. First it removes the protocol through
 * the service for its MQTTType, then the publish and subscribe topic lists, then the in-memory
 * group, and last the database record through the event server. The protocol and topics are keyed
 * by the MQTT's own Id, while the memory release takes both ParentId and Id. The outcome of the
 * database call is only logged, and the method returns nothing either way.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTEService", Type = typeof(IDataLinkDefaultMQTTEService))]
    public class DataLinkDefaultMQTTEServiceImpl : IDataLinkDefaultMQTTEService
    {
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("DataLinkMQTTMemoryReleaser")] public IDataLinkMQTTMemoryReleaser MemoryReleaser;

        [AppResource("DataLinkOneNetMQTTProtocolService")]
        public IDataLinkOneNetMQTTProtocolService OneNetMQTTService;

        [AppResource("DataLinkAliyunMQTTProtocolService")]
        public IDataLinkAliyunMQTTProtocolService AliyunMQTTService;

        [AppResource("DataLinkAzureMQTTProtocolService")]
        public IDataLinkAzureMQTTProtocolService AzureMQTTService;

        [AppResource("DataLinkZallanexMQTTProtocolService")]
        public IDataLinkZallanexMQTTProtocolService ZallanexMQTTService;

        [AppResource("DataLinkDefaultMQTTPUBTopicBService")]
        public IDataLinkDefaultMQTTPUBTopicBService PUBTopicService;

        [AppResource("DataLinkDefaultMQTTSUBTopicCService")]
        public IDataLinkDefaultMQTTSUBTopicCService SUBTopicService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteMQTT(JToken param)
        {
            log.Debug("删除MQTT...");
            // Id keys the protocol, the topics and the database delete; ParentId is used only for
            // the memory release.
            string id = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            // MQTTType picks the protocol service: "0" OneNet, "1" Aliyun, "2" Azure, "3"
            // Zallanex; any other value deletes no protocol but still removes topics, memory and
            // the record.
            string mqttType = param.Value<string>("MQTTType");
            //删除协议
            if (mqttType == MQTTTypeEnum.OneNet)
            {
                //删除连接服务
                OneNetMQTTService.DeleteProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Aliyun)
            {
                //删除连接服务
                AliyunMQTTService.DeleteProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Azure)
            {
                //删除连接服务
                AzureMQTTService.DeleteProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Zallanex)
            {
                //删除连接服务
                ZallanexMQTTService.DeleteProtocolByParentId(id);
            }
            else
            {
                log.Warn("无法识别的MQTT类型:" + mqttType);
            }

            //删除主题
            PUBTopicService.DeleteTopicList(id);
            // Both topic lists are deleted whatever the type, including when the protocol step was
            // skipped.
            SUBTopicService.DeleteTopicList(id);

            //释放内存
            log.Debug("释放MQTT内存分组");
            // The memory group is identified by the parent Id together with this MQTT's Id.
            JToken freeMemoryParam = new JObject();
            freeMemoryParam["ParentId"] = parentId;
            freeMemoryParam["MQTTId"] = id;
            MemoryReleaser.FreeMemory(freeMemoryParam);

            //MQTT删除结束
            log.Debug("调用数据库模块删除MQTT");
            // The database record is removed last, after the protocol, topics and memory; success
            // or failure here is only logged, not raised to the caller.
            ServerClient.CreateRequest("/MQTT/DeleteMQTT", id)
                .Success(_ => { log.Debug("数据库模块成功删除MQTT"); })
                .Error(ex => { log.Error(ex, "数据库模块未能成功删除MQTT"); })
                .Request();
            log.Debug("删除完成");
        }
    }
}

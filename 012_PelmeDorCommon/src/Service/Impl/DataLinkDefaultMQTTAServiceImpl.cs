/*
 * Creates an MQTT configuration through several services in a fixed order, where each later step
 * depends on the id from the record step. AddMQTT first obtains a type template from the hardware
 * module when the caller gives none, then registers the record through ServerClient to get its id.
 * It then asks MemoryHelper for a memory block under that id and passes the protocol and topic
 * data to the matching services. A failed record or memory step ends the method early, while
 * missing protocol or topic data only skips that step.
 */
using Mimevan.Tools.App.Local;
using NLog;
using System;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Adds a default (non-Sytavik) MQTT connection: a database record, a memory block, the
    /// protocol settings and then the topic lists.
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTAService", Type = typeof(IDataLinkDefaultMQTTAService))]
    public class DataLinkDefaultMQTTAServiceImpl : IDataLinkDefaultMQTTAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used for the template request and for adding the record. Both calls read their result
        /// once Request() returns.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        [AppResource("DataLinkMQTTMemoryHelper")]
        public IDataLinkMQTTMemoryHelper MemoryHelper;

        /// <summary>
        /// One protocol service per default type. AddMQTT calls only the one that matches MQTTType.
        /// </summary>
        [AppResource("DataLinkOneNetMQTTProtocolService")]
        public IDataLinkOneNetMQTTProtocolService OneNetMQTTService;

        [AppResource("DataLinkAliyunMQTTProtocolService")]
        public IDataLinkAliyunMQTTProtocolService AliyunMQTTService;

        [AppResource("DataLinkAzureMQTTProtocolService")]
        public IDataLinkAzureMQTTProtocolService AzureMQTTService;

        [AppResource("DataLinkZallanexMQTTProtocolService")]
        public IDataLinkZallanexMQTTProtocolService ZallanexMQTTService;

        //Topic服务
        [AppResource("DataLinkDefaultMQTTPUBTopicBService")]
        public IDataLinkDefaultMQTTPUBTopicBService PUBTopicService;

        [AppResource("DataLinkDefaultMQTTSUBTopicCService")]
        public IDataLinkDefaultMQTTSUBTopicCService SUBTopicService;

        /// <summary>
        /// Returns the new MQTT id, or null or empty when the record could not be added.
        /// addMQTTParam supplies only ParentId, and mqttJToken supplies the type, name, protocol
        /// and topic lists. A returned id does not mean every later step succeeded.
        /// </summary>
        public string AddMQTT(Newtonsoft.Json.Linq.JToken addMQTTParam, Newtonsoft.Json.Linq.JToken mqttJToken, Newtonsoft.Json.Linq.JToken mqttTemplateJToken)
        {
            log.Debug("添加MQTT...");
            String mqttId = null;
            String parentId = addMQTTParam.Value<String>("ParentId");
            String mqttType = mqttJToken.Value<String>("MQTTType");
            String mqttName = mqttJToken.Value<String>("Name");
            Newtonsoft.Json.Linq.JToken protocolJToken = mqttJToken["Protocol"];
            Newtonsoft.Json.Linq.JArray PUBJArray = mqttJToken["PUBTopicList"] as Newtonsoft.Json.Linq.JArray;
            Newtonsoft.Json.Linq.JArray SUBJArray = mqttJToken["SUBTopicList"] as Newtonsoft.Json.Linq.JArray;
            Newtonsoft.Json.Linq.JToken tempJToken = mqttTemplateJToken;
            // The template is used only for its PUBTopicList and SUBTopicList. If the request
            // fails, tempJToken stays null and the topic services receive null templates.
            if (tempJToken == null)
            {
                log.Debug("调用硬件配置模块获取MQTT模板");
                ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTByType", mqttType)
                            .Success(mqttTemplateObject =>
                            {
                                log.Debug("硬件配置模块成功获取MQTT模板");
                                tempJToken = mqttTemplateObject as Newtonsoft.Json.Linq.JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "硬件配置模块未能成功获取MQTT模板");
                            }).Request();
            }

            // An empty or missing name falls back to a fixed name per type. For example, type
            // Aliyun with Name "" is stored as "AliYun", and an unrecognised type is stored as
            // "UNKNOWN" with a warning.
            if (mqttName == null || mqttName.Length < 1)
            {
                if (mqttType == MQTTTypeEnum.OneNet)
                {
                    mqttName = "OneNet";
                }
                else if (mqttType == MQTTTypeEnum.Aliyun)
                {
                    mqttName = "AliYun";
                }
                else if (mqttType == MQTTTypeEnum.Azure)
                {
                    mqttName = "Azure";
                }
                else if (mqttType == MQTTTypeEnum.Zallanex)
                {
                    mqttName = "Zallanex";
                }
                else
                {
                    mqttName = "UNKNOWN";
                    log.Warn("无法识别的MQTT类型：" + mqttType);
                }
            }

            log.Debug("调用数据库模块添加MQTT");
            Newtonsoft.Json.Linq.JToken jToken = new Newtonsoft.Json.Linq.JObject();
            jToken["ParentId"] = parentId;
            jToken["MQTTType"] = mqttType;
            jToken["Name"] = mqttName;
            ServerClient.CreateRequest("/MQTT/AddMQTT", jToken)
                        .Success(mqttIdObject =>
                        {
                            log.Debug("数据库模块成功添加MQTT");
                            mqttId = mqttIdObject as String;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功添加MQTT");
                        }).Request();

            // Without an id nothing further can be attached, so the method stops and returns the
            // empty value.
            if (String.IsNullOrEmpty(mqttId))
            {
                log.Error("无法添加MQTT");
                log.Debug("添加完成");
                return mqttId;
            }

            log.Debug("分配MQTT内存分组");
            Newtonsoft.Json.Linq.JToken mBlockJToken = new Newtonsoft.Json.Linq.JObject();
            mBlockJToken["ParentId"] = parentId;
            mBlockJToken["MQTTId"] = mqttId;
            // If no memory block is allocated, the record already exists, so its id is still
            // returned. Protocol and topics are not added in that case.
            String mBlockId = MemoryHelper.AllocMemory(mBlockJToken);
            if (String.IsNullOrEmpty(mBlockId))
            {
                log.Error("无法分配MQTT内存分组");
                log.Debug("添加完成");
                return mqttId;
            }

            if (protocolJToken != null)
            {
                // Protocol rows hang off the MQTT record, so ParentId here is the new mqttId, not
                // the hub's ParentId.
                Newtonsoft.Json.Linq.JToken opJToken = new Newtonsoft.Json.Linq.JObject();
                opJToken["ParentId"] = mqttId;
                if (mqttType == MQTTTypeEnum.OneNet)
                {
                    OneNetMQTTService.AddProtocol(opJToken, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Aliyun)
                {
                    AliyunMQTTService.AddProtocol(opJToken, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Azure)
                {
                    AzureMQTTService.AddProtocol(opJToken, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Zallanex)
                {
                    ZallanexMQTTService.AddProtocol(opJToken, protocolJToken);
                }
                else
                {
                    log.Warn("无法识别的MQTT类型：" + mqttType);
                }
            }

            if (PUBJArray != null && PUBJArray.Count > 0)
            {
                Newtonsoft.Json.Linq.JToken pubJToken = new Newtonsoft.Json.Linq.JObject();
                pubJToken["ParentId"] = mqttId;
                // Only published topics get the memory block id. The SUB call below passes
                // ParentId alone.
                pubJToken["MBlockId"] = mBlockId;
                Newtonsoft.Json.Linq.JArray parentTempPUBJArray = null;
                if (tempJToken != null)
                {
                    parentTempPUBJArray = tempJToken["PUBTopicList"] as Newtonsoft.Json.Linq.JArray;
                }
                PUBTopicService.AddTopicList(pubJToken, PUBJArray, parentTempPUBJArray);
            }

            if (SUBJArray != null && SUBJArray.Count > 0)
            {
                Newtonsoft.Json.Linq.JToken subJToken = new Newtonsoft.Json.Linq.JObject();
                subJToken["ParentId"] = mqttId;
                Newtonsoft.Json.Linq.JArray parentTempSUBJArray = null;
                if (tempJToken != null)
                {
                    parentTempSUBJArray = tempJToken["SUBTopicList"] as Newtonsoft.Json.Linq.JArray;
                }
                SUBTopicService.AddTopicList(subJToken, SUBJArray, parentTempSUBJArray);
            }

            log.Debug("添加完成");
            return mqttId;
        }
    }


}

/*
 * Builds and tears down a whole Sytavik MQTT entry by driving the protocol, system topic, publish
 * topic and subscribe topic services injected below. AddMQTT stores the MQTT record first, because
 * its id becomes the ParentId of every child. It then adds the protocol and the three topic lists,
 * each paired with the matching part of a template. That template is fetched from the hardware
 * configuration module when the caller supplies none. DeleteMQTT works the other way: it removes
 * each child set by the MQTT id and deletes the MQTT record last. In this class, only a failed
 * MQTT record add throws.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name= "DataLinkSytavikMQTTService", Type = typeof(IDataLinkSytavikMQTTService))]
	public class DataLinkSytavikMQTTServiceImpl : IDataLinkSytavikMQTTService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Bus client for the template lookup and for the MQTT record add and delete.
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

        /// <summary>
        /// Injected string resource, sent as DeviceType when the protocol is added.
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        /// <summary>
        /// Holds the protocol service despite its field name. It is used for AddProtocol and
        /// DeleteProtocolByParentId.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTProtocolService")]
        public IDataLinkSytavikMQTTProtocolService SytavikMQTTService;

        [AppResource("DataLinkSytavikMQTTSystemTopicService")]
        public IDataLinkSytavikMQTTSystemTopicService SystemTopicService;

        /// <summary>
        /// The three topic services are called the same way: AddTopicList(param with ParentId,
        /// topics, templates) when adding and DeleteTopicList(mqttId) when deleting.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTPUBTopicService")]
        public IDataLinkSytavikMQTTPUBTopicService PUBTopicService;

        [AppResource("DataLinkSytavikMQTTSUBTopicService")]
        public IDataLinkSytavikMQTTSUBTopicService SUBTopicService;

        #region MQTT对象
        /// <summary>
        /// 添加MQTT
        /// </summary>
        /// <param name="addMQTTParam">添加MQTT参数</param>
        /// <param name="mqttJToken">MQTT</param>
        /// <param name="mqttTemplateJToken">MQTT模板</param>
        /// <returns></returns>
        public string AddMQTT(JToken addMQTTParam, JToken mqttJToken, JToken mqttTemplateJToken)
        {
            log.Debug("添加MQTT...");

            string parentId = addMQTTParam.Value<string>("ParentId");
            string mqttType = mqttJToken.Value<string>("MQTTType");
            string name = mqttJToken.Value<string>("Name");
            JToken protocolJToken = mqttJToken["Protocol"];
            JArray systemTopicJArray = mqttJToken["SystemTopicList"] as JArray;
            JArray pubTopicJArray = mqttJToken["PUBTopicList"] as JArray;
            JArray subTopicJArray = mqttJToken["SUBTopicList"] as JArray;

            // The caller's template is used first. Otherwise the Sytavik template is requested,
            // and if that request fails, tempJToken stays null and every child below is added with
            // no template.
            JToken tempJToken = mqttTemplateJToken;
            if (tempJToken == null)
            {
                log.Debug("调用硬件配置模块获取MQTT模板");
                ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTByType", MQTTTypeEnum.Sytavik)
                    .Success((mqttTemplateObject) =>
                    {
                        log.Debug("硬件配置模块成功获取MQTT模板");
                        tempJToken = mqttTemplateObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取MQTT模板");
                    })
                .Request();
            }

            // Null or empty names fall back to "Sytavik".
            if (name == null || name.Length < 1)
            {
                name = "Sytavik";
            }

            log.Debug("调用数据库模块添加MQTT");
            string mqttId = null;
            JToken mqttParam = new JObject();
            mqttParam["ParentId"] = parentId;
            mqttParam["MQTTType"] = mqttType;
            mqttParam["Name"] = name;
            // The MQTT record has to exist before any child, because mqttId is each child's
            // ParentId.
            ServerClient.CreateRequest("/MQTT/AddMQTT", mqttParam)
                .Success((mqttIdObject) =>
                {
                    log.Debug("数据库模块成功添加MQTT");
                    mqttId = mqttIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MQTT");
                })
            .Request();
            // A null or empty id stops the add by throwing before any protocol or topic is
            // created.
            if (mqttId == null || mqttId.Length < 1)
            {
                throw new NullReferenceException("无法添加MQTT");
            }

            // 添加MQTT的协议
            if (protocolJToken != null)
            {
                // The protocol is added only when the input has one. Its template is the
                // template's Protocol node, or null.
                JToken addProtocolParam = new JObject();
                addProtocolParam["ParentId"] = mqttId;
                // ProductFamily is passed as DeviceType.
                addProtocolParam["DeviceType"] = ProductFamily;
                JToken protocolTemplateJToken = null;
                if (tempJToken != null)
                {
                    protocolTemplateJToken = tempJToken["Protocol"];
                }
                SytavikMQTTService.AddProtocol(addProtocolParam, protocolJToken, protocolTemplateJToken);
            }

            // 添加MQTT的系统主题列表
            if (systemTopicJArray != null && systemTopicJArray.Count > 0)
            {
                // Each topic list is skipped when it is absent or empty. Its template list is the
                // same-named array from the template, or null when that is missing or not an
                // array.
                JToken addTopicListParam = new JObject();
                addTopicListParam["ParentId"] = mqttId;
                JArray systemTopicTemplateJArray = null;
                if (tempJToken != null)
                {
                    systemTopicTemplateJArray = tempJToken["SystemTopicList"] as JArray;
                }
                SystemTopicService.AddTopicList(addTopicListParam, systemTopicJArray, systemTopicTemplateJArray);
            }

            // 添加MQTT的发布主题列表
            if (pubTopicJArray != null && pubTopicJArray.Count > 0)
            {
                JToken addTopicListParam = new JObject();
                addTopicListParam["ParentId"] = mqttId;
                JArray pubTopicTemplateJArray = null;
                if (tempJToken != null)
                {
                    pubTopicTemplateJArray = tempJToken["PUBTopicList"] as JArray;
                }
                PUBTopicService.AddTopicList(addTopicListParam, pubTopicJArray, pubTopicTemplateJArray);
            }

            // 添加MQTT的订阅主题列表
            if (subTopicJArray != null && subTopicJArray.Count > 0)
            {
                JToken addTopicListParam = new JObject();
                addTopicListParam["ParentId"] = mqttId;
                JArray subTopicTemplateJArray = null;
                if (tempJToken != null)
                {
                    subTopicTemplateJArray = tempJToken["SUBTopicList"] as JArray;
                }
                SUBTopicService.AddTopicList(addTopicListParam, subTopicJArray, subTopicTemplateJArray);
            }

            log.Debug("添加完成");
            return mqttId;
        }

        /// <summary>
        /// 删除MQTT
        /// </summary>
        /// <param name="param">删除MQTT参数</param>
        public void DeleteMQTT(JToken param)
        {
            log.Debug("删除MQTT...");

            // Id is the MQTT record id, the only key the deletes below use.
            string mqttId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParendId");

            // 删除MQTT的协议
            SytavikMQTTService.DeleteProtocolByParentId(mqttId);

            // 删除MQTT的系统主题列表
            SystemTopicService.DeleteTopicList(mqttId);

            // 删除MQTT的发布主题列表
            PUBTopicService.DeleteTopicList(mqttId);

            // 删除MQTT的订阅主题列表
            SUBTopicService.DeleteTopicList(mqttId);

            log.Debug("调用数据库模块删除MQTT");
            // A failure here is only logged. The children have already been deleted by this point.
            ServerClient.CreateRequest("/MQTT/DeleteMQTT", mqttId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MQTT");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MQTT");
                })
            .Request();

            log.Debug("删除完成");
        }
        #endregion
    }
}

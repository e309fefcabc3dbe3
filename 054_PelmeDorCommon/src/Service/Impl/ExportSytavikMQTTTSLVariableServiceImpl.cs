/*
 * Exports, as a JSON file, the thing model of the protocol that owns one publish topic. The topic
 * id leads to the topic, and its ParentId leads to the protocol, whose DeviceType, DeviceId and
 * HistorySingleTabMax fill the profile and recordsConfig sections. Every system topic and every
 * publish topic under that same parent is then walked, and each of its variables becomes one
 * systemData or normData entry, with a topic path built from the topic's prefix. Every server call
 * runs through ServerClient, and any exception along the way ends the export before the file is
 * written.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IExportSytavikMQTTTSLVariableService), Name = "ExportSytavikMQTTTSLVariableService")]
    public class ExportSytavikMQTTTSLVariableServiceImpl : IExportSytavikMQTTTSLVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client for all lookups: topic, protocol, topic lists, variable lists and the IO type
        /// mapping.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// param supplies TopicId and FilePath. Nothing is returned; the result is the written
        /// file.
        /// </summary>
        public void ExportVariableList(JToken param)
        {
            log.Debug("导出创恒MQTT变量物模型...");

            string topicId = param.Value<string>("TopicId");
            string filePath = param.Value<string>("FilePath");

            //获取主题  可能存在id指定主题不存在的情况
            log.Debug("调用数据库模块获取创恒MQTT发布主题");
            JToken pubTopicJToken = null;

            // pubTopicJToken is read right after Request(), so the Success callback must have run
            // by then. An unknown id leaves it null, which throws below.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopic", topicId)
                .Success(topicObject =>
                {
                    log.Debug("数据库模块成功获取创恒MQTT发布主题");
                    pubTopicJToken = topicObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取创恒MQTT发布主题");
                })
                .Request();

            if (pubTopicJToken == null)
            {
                throw new NullReferenceException("无法获取需要导出物模型的创恒MQTT发布主题");
            }


            // The topic's ParentId serves as protocolId and is also the parent for both topic-list
            // fetches. The file therefore covers every sibling topic under that parent, not only
            // TopicId.
            string protocolId = pubTopicJToken.Value<string>("ParentId");

            //获取物模型对应的MQTT协议
            log.Debug("调用数据库模块获取创恒MQTT协议");
            JToken protocolJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/GetProtocolByParentId", protocolId)
                .Success(protocolObject =>
                {
                    log.Debug("数据库模块成功获取创恒MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取创恒MQTT协议");
                })
                .Request();

            if (protocolJToken == null)
            {
                throw new NullReferenceException("无法获取创恒MQTT协议");
            }

            #region 准备建立JToken 设置

            // Both values go into the profile and are substituted into every topic prefix and into
            // the history topic.
            string deviceType = protocolJToken.Value<string>("DeviceType");
            string deviceId = protocolJToken.Value<string>("DeviceId");

            //历史数据主题 暂时设置为静态
            string historyTopicString = "/sytavik/{0}/{1}/history_data";

            // A protocol with no HistorySingleTabMax key reads as 0 here.
            int historySingleTabMax = protocolJToken.Value<int>("HistorySingleTabMax");

            //资料段JToken
            JToken profileJToken = new JObject();


            // Version and encoding are fixed. Both deviceID and deviceName take the protocol's
            // DeviceId.
            JToken profileSubJToken = new JObject();
            profileSubJToken["version"] = "1.0";
            profileSubJToken["encoding"] = "UTF-8";
            profileSubJToken["deviceID"] = deviceId;
            profileSubJToken["product"] = deviceType;
            profileSubJToken["deviceName"] = deviceId;
            profileJToken["profile"] = profileSubJToken;

            JToken recordsConfigJToken = new JObject();
            // Format places deviceType in {0} and deviceId in {1}, e.g. type "T1" and id "D7" give
            // "/sytavik/T1/D7/history_data".
            recordsConfigJToken["topic"] = string.Format(historyTopicString, deviceType, deviceId);
            recordsConfigJToken["singletabmax"] = historySingleTabMax;
            profileJToken["recordsConfig"] = recordsConfigJToken;

            //系统主题/变量段JArray
            JArray systemDataJArray = new JArray();

            #endregion
            #region 对于指定主题所属协议下的系统主题列表，建立系统变量列表

            log.Debug("调用数据库模块获取创恒MQTT系统主题列表");
            JArray systemTopicJArray = null;

            string systemTopicParentId = protocolId;
            // If this lookup fails or returns nothing, systemData is still written, as an empty
            // array.
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", systemTopicParentId)
                .Success(systemTopicListObject =>
                {
                    log.Debug("数据库模块成功获取创恒MQTT系统主题列表");
                    systemTopicJArray = systemTopicListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取创恒MQTT系统主题列表");
                })
                .Request();

            //遍历主题列表
            if (systemTopicJArray != null && systemTopicJArray.Count > 0)
            {
                foreach (JToken systemTopicJToken in systemTopicJArray)
                {
                    string topicId1 = systemTopicJToken.Value<string>("Id");
                    string topicPrefix = systemTopicJToken.Value<string>("Prefix");

                    // Prefix is a format string with {0} for deviceType and {1} for deviceId. For
                    // example, "/sytavik/{0}/{1}/sys" with "T1" and "D7" gives
                    // "/sytavik/T1/D7/sys". A null prefix makes string.Format throw
                    // ArgumentNullException, which ends the export.
                    string topic = string.Format(topicPrefix, deviceType, deviceId);


                    //获取此主题下所有的系统变量
                    log.Debug("调用数据库模块获取创恒MQTT系统变量列表");
                    JArray systemVariableJArray = null;

                    ServerClient.CreateRequest("/MQTT/Sytavik/System/GetVariableList", topicId1)
                        .Success(systemVariableListObject =>
                        {
                            log.Debug("数据库模块成功获取创恒MQTT系统变量列表");
                            systemVariableJArray = systemVariableListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取创恒MQTT系统变量列表");
                        })
                        .Request();

                    //遍历系统变量列表，转换后生成系统主题/变量段
                    if (systemVariableJArray != null && systemVariableJArray.Count > 0)
                    {
                        foreach (JToken systemVariableJToken in systemVariableJArray)
                        {
                            string variableName = systemVariableJToken.Value<string>("Name");
                            string dataType = systemVariableJToken.Value<string>("DataType");

                            // Every system variable is exported as read-only "r"; no access mode
                            // is taken from its stored fields.
                            string accessMode = "r";

                            string qos = systemVariableJToken.Value<string>("QoS");
                            // A variable with no History key exports records as false.
                            bool records = systemVariableJToken.Value<bool>("History");
                            string description = systemVariableJToken.Value<string>("Description");

                            // The variable name is joined with a slash. For example,
                            // "/sytavik/T1/D7/sys" and "temp" give "/sytavik/T1/D7/sys/temp".
                            string systemVariableTopic = topic + "/" + variableName;

                            JToken systemDataSubJToken = new JObject();

                            systemDataSubJToken["name"] = variableName;
                            systemDataSubJToken["dataType"] = dataType;
                            systemDataSubJToken["accessMode"] = accessMode;
                            systemDataSubJToken["qos"] = qos;
                            systemDataSubJToken["records"] = records;
                            systemDataSubJToken["topic"] = systemVariableTopic;
                            systemDataSubJToken["description"] = description;

                            systemDataJArray.Add(systemDataSubJToken);
                        }

                    }


                }

            }

            #endregion
            #region 对于指定主题的变量列表，建立归一化设备数据主题，建立普通变量列表
            // JObject keeps insertion order, so the file lists profile, recordsConfig, systemData
            // and then normData.
            profileJToken["systemData"] = systemDataJArray;

            //创建普通变量段JArray
            JArray normDataJArray = new JArray();

            log.Debug("调用数据库模块获取创恒MQTT发布主题列表");
            JArray pubTopicJArray = null;

            string pubTopicParentId = protocolId;
            // These are the publish topics of the same parent; each of their variables becomes one
            // normData entry.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", pubTopicParentId)
                .Success(pubTopicListObject =>
                {
                    log.Debug("数据库模块成功获取创恒MQTT发布主题列表");
                    pubTopicJArray = pubTopicListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取创恒MQTT发布主题列表");
                })
                .Request();

            //遍历主题列表
            if (pubTopicJArray != null && pubTopicJArray.Count > 0)
            {
                foreach (JToken pubTopicJToken1 in pubTopicJArray)
                {
                    string topicId1 = pubTopicJToken1.Value<string>("Id");
                    string topicPrefix = pubTopicJToken1.Value<string>("Prefix");

                    string topic = string.Format(topicPrefix, deviceType, deviceId);


                    //获取此主题下所有的变量
                    log.Debug("调用数据库模块获取创恒MQTT变量列表");
                    JArray pubVariableJArray = null;

                    ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableList", topicId1)
                        .Success(pubVariableListObject =>
                        {
                            log.Debug("数据库模块成功获取创恒MQTT变量列表");
                            pubVariableJArray = pubVariableListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取创恒MQTT变量列表");
                        })
                        .Request();

                    //遍历变量列表，转换后生成普通变量段
                    if (pubVariableJArray != null && pubVariableJArray.Count > 0)
                    {
                        foreach (JToken pubVariableJToken in pubVariableJArray)
                        {
                            string variableName = pubVariableJToken.Value<string>("Name");
                            string dataType = pubVariableJToken.Value<string>("DataType");
                            string ioType = pubVariableJToken.Value<string>("IOType");
                            string qos = pubVariableJToken.Value<string>("QoS");
                            bool records = pubVariableJToken.Value<bool>("History");
                            string description = pubVariableJToken.Value<string>("Description");

                            string normVariableTopic = null;
                            // A slash is added only when the formatted topic lacks a trailing one.
                            // Both "/a/T1/" and "/a/T1" with "v" give "/a/T1/v".
                            if (topic.EndsWith("/"))
                            {
                                normVariableTopic = topic + variableName;
                            }
                            else
                            {
                                normVariableTopic = topic + "/" + variableName;

                            }

                            //获取TMV读写类型
                            log.Debug("调用配置模块获取TMV读写类型");
                            JToken ioTypeJToken = null;

                            // The stored IOType is mapped through the config module to its
                            // TMValue, which becomes accessMode. The import service performs the
                            // reverse lookup.
                            ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取TMV读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取TMV读写类型");
                                })
                                .Request();

                            // An unmapped IOType throws, ending the export with no file written.
                            if (ioTypeJToken == null)
                            {
                                throw new NullReferenceException("无法获取TMV读写类型：" + ioType);
                            }

                            string accessMode = ioTypeJToken.Value<string>("TMValue"); //归一模型中的成员

                            JToken normDataSubJToken = new JObject();

                            normDataSubJToken["name"] = variableName;
                            normDataSubJToken["dataType"] = dataType;
                            normDataSubJToken["accessMode"] = accessMode;
                            normDataSubJToken["qos"] = qos;
                            normDataSubJToken["records"] = records;
                            normDataSubJToken["topic"] = normVariableTopic;
                            normDataSubJToken["description"] = description;

                            normDataJArray.Add(normDataSubJToken);
                        }

                    }


                }

            }
            #endregion

            #region 完成单次导出的物模型


            profileJToken["normData"] = normDataJArray;

            // JToken.ToString() produces indented JSON.
            string content = profileJToken.ToString();

            // Only a path with a directory part is written; for a bare file name GetDirectoryName
            // returns an empty string and the write is skipped. CreateDirectory also creates any
            // missing parent folders.
            string directory = Path.GetDirectoryName(filePath);
            if (directory != null && directory.Length > 0)
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Overwrites any existing file at this path.
                File.WriteAllText(filePath, content);

            }

            #endregion

            log.Debug("导出完成");
        }

        public ExportSytavikMQTTTSLVariableServiceImpl()
        {
        }

    }
}

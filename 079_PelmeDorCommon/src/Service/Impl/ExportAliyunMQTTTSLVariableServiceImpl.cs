/*
 * Writes a thing-model JSON file for the variables of one MQTT publish topic. It resolves the
 * topic by TopicId, then the topic's ParentId to a protocol record whose ProductKey goes into the
 * profile, then the topic's variables. Each lookup goes through a ServerClient request whose
 * success callback stores the result in a local that is checked after Request() returns. The
 * properties array starts with an optional location variable from configuration, followed by one
 * entry per variable whose data type and read/write type both resolve. The JSON is then written to
 * FilePath, creating its directory when needed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 导出阿里云MQTT变量物模型
    /// </summary>
    [AppService(Name = "ExportAliyunMQTTTSLVariableService", Type = typeof(IExportAliyunMQTTTSLVariableService))]
    public class ExportAliyunMQTTTSLVariableServiceImpl : IExportAliyunMQTTTSLVariableService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 导出阿里云MQTT变量物模型
        /// </summary>
        /// <param name="param">参数，包括需要导出物模型的发布主题ID和导出目标路径</param>
        public void ExportVariableList(JToken param)
        {
            log.Debug("导出阿里云MQTT变量物模型...");
            // Both keys are read with Value<string>, so a missing key yields null, which is passed
            // on to the requests as is.
            string topicId = param.Value<string>("TopicId");
            string filePath = param.Value<string>("FilePath");
            log.Debug("调用数据库模块获取需要导出物模型的主题");
            JToken topicJToken = null;
            ServerClient
                .CreateRequest("/MQTT/Default/PUB/GetTopic", topicId)
                .Success(delegate (object topicObject)
                {
                    log.Debug("数据库模块成功获取需要导出物模型的主题");
                    topicJToken = topicObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要导出物模型的主题");
                })
                .Request();
            // A missing topic or protocol ends the export early with nothing written. A null here
            // covers both the error callback and a result that is not a JToken, since the as cast
            // returns null.
            if (topicJToken == null)
            {
                log.Error("无法获取需要导出物模型的主题");
                log.Debug("导出完成");
                return;
            }
            // The protocol is looked up by the topic's parent, not by the topic itself.
            string parentId = topicJToken.Value<string>("ParentId");
            log.Debug("调用数据库模块获取阿里云MQTT协议");
            JToken protocolJToken = null;
            ServerClient
                .CreateRequest("/MQTT/Aliyun/GetProtocolByParentId", parentId)
                .Success(delegate (object protocolObject)
                {
                    log.Debug("数据库模块成功获取阿里云MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取阿里云MQTT协议");
                })
                .Request();
            if (protocolJToken == null)
            {
                log.Error("无法获取阿里云MQTT协议");
                log.Debug("导出完成");
                return;
            }
            string productKey = protocolJToken.Value<string>("ProductKey");
            log.Debug("调用数据库模块获取MQTT变量列表");
            // Unlike the topic and protocol, a failed variable list does not stop the export. The
            // file is still written with whatever properties are collected.
            JArray variableJArray = null;
            ServerClient
                .CreateRequest("/MQTT/Default/GetVariableList", topicId)
                .Success(delegate (object variableListObject)
                {
                    log.Debug("数据库模块成功获取MQTT变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取MQTT变量列表");
                })
                .Request();

            // The document gets a fixed schema link, a profile holding only productKey, and the
            // properties array assigned after the loop.
            JToken tslJToken = new JObject();
            tslJToken["schema"] = "https://iotx-tsl.oss-ap-southeast-1.aliyuncs.com/schema.json";
            JToken profileJToken = new JObject();
            profileJToken["productKey"] = productKey;
            tslJToken["profile"] = profileJToken;
            JArray propertiesJArray = new JArray();
            log.Debug("调用配置模块获取阿里云MQTT物模型地址位置信息变量");
            JToken geoLocationVariableJToken = null;
            ServerClient
                .CreateRequest("/Config/MQTT/Aliyun/TSL/GeoLocation/GetVariable", null)
                .Success(delegate (object geoLocationVariableObject)
                {
                    log.Debug("配置模块成功获取阿里云MQTT物模型地址位置信息变量");
                    geoLocationVariableJToken = geoLocationVariableObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "配置模块未能成功获取阿里云MQTT物模型地址位置信息变量");
                })
                .Request();
            // When configuration returns a location entry, it is added first and used exactly as
            // returned, without the data type and access mode mapping applied to the variables
            // below.
            if (geoLocationVariableJToken != null)
            {
                propertiesJArray.Add(geoLocationVariableJToken);
            }
            if (variableJArray != null)
            {
                if (variableJArray.Count >= 1)
                {
                    string newlineVariableName;
                    string newlineDataType;
                    string newlineIOType;
                    string newlineDescription;

                    foreach (JToken variableJToken in variableJArray)
                    {
                        newlineVariableName = variableJToken.Value<string>("Name");
                        newlineDataType = variableJToken.Value<string>("DataType");
                        newlineIOType = variableJToken.Value<string>("IOType");
                        newlineDescription = variableJToken.Value<string>("Description");
                        // An empty or missing description falls back to the variable name, so each
                        // property's name is filled whenever the variable has a name.
                        if (String.IsNullOrEmpty(newlineDescription))
                        {
                            newlineDescription = newlineVariableName;
                        }

                        log.Debug("调用配置模块获取阿里云MQTT数据类型");
                        JToken dataTypeJToken = null;
                        ServerClient
                            .CreateRequest("/Config/MQTT/Aliyun/GetDataTypeByName", newlineDataType)
                            .Success(delegate (object dataTypeObject)
                            {
                                log.Debug("配置模块成功获取阿里云MQTT数据类型");
                                dataTypeJToken = dataTypeObject as JToken;
                            })
                            .Error(delegate (Exception ex)
                            {
                                log.Debug(ex, "配置模块未能成功获取阿里云MQTT数据类型");
                            })
                            .Request();
                        // An unresolved data type skips only this variable, and the loop continues
                        // with the next one.
                        if (dataTypeJToken == null)
                        {
                            log.Error("无法识别的阿里云MQTT数据类型：{0}", newlineDataType);
                            continue;
                        }
                        // This holds the entry's whole Value object, type plus specs, which
                        // becomes the property's dataType unchanged. Example: an entry shaped like
                        // the catalogue's INT entry yields type "int" with specs min "-32768", max
                        // "32767", step "1".
                        JToken specificationsJToken = dataTypeJToken["Value"];

                        log.Debug("调用配置模块获取阿里云MQTT读写类型");
                        JToken ioTypeJToken = null;
                        ServerClient
                            .CreateRequest("/Config/MQTT/Aliyun/GetIOTypeByValue", newlineIOType)
                            .Success(delegate (object ioTypeObject)
                            {
                                log.Debug("配置模块成功获取阿里云MQTT读写类型");
                                ioTypeJToken = ioTypeObject as JToken;
                            })
                            .Error(delegate (Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取阿里云MQTT读写类型");
                            })
                            .Request();
                        if (ioTypeJToken == null)
                        {
                            log.Error("无法识别的阿里云MQTT读写类型：{0}", newlineIOType);
                            continue;
                        }
                        // The access mode comes from the read/write entry's AMValue field.
                        // ImportVariableList reverses this through the GetIOTypeByAMValue request.
                        string accessMode = ioTypeJToken.Value<string>("AMValue");

                        JToken propertyJToken = new JObject();
                        propertyJToken["identifier"] = newlineVariableName;
                        propertyJToken["name"] = newlineDescription;
                        propertyJToken["accessMode"] = accessMode;
                        // Every exported property is marked as not required.
                        propertyJToken["required"] = false;
                        propertyJToken["dataType"] = specificationsJToken;
                        propertiesJArray.Add(propertyJToken);
                    }
                }
            }
            tslJToken["properties"] = propertiesJArray;

            string tslString;

            tslString = tslJToken.ToString();
            // Path.GetDirectoryName returns an empty string for a bare file name such as
            // "tsl.json" and null for a null path, and in both cases no file is written. Example:
            // D:\out\tsl.json gives D:\out, which is created if it is missing before writing.
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!String.IsNullOrEmpty(directoryPath))
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // WriteAllText replaces any existing file at this path.
                File.WriteAllText(filePath, tslString);
            }

            log.Debug("导出完成");
        }
    }
}

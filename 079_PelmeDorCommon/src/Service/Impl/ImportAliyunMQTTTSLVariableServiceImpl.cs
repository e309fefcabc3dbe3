/*
 * Reads a thing-model JSON file and turns its properties back into variable objects with Name,
 * DataType, IOType, OPC and Description. Each property's dataType object and accessMode string are
 * translated into a data type name and an IO type through ServerClient requests. The success
 * callbacks of those requests fill locals that are checked after Request() returns. Properties
 * that cannot be translated are logged and left out, and the method returns null instead of an
 * empty array when nothing is produced.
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
    /// 导入阿里云MQTT变量物模型
    /// </summary>
    [AppService(Name = "ImportAliyunMQTTTSLVariableService", Type = typeof(IImportAliyunMQTTTSLVariableService))]
    public class ImportAliyunMQTTTSLVariableServiceImpl : IImportAliyunMQTTTSLVariableService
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
        /// 导入阿里云MQTT变量物模型
        /// </summary>
        /// <param name="param">参数，包括导入的变量物模型文件完整路径</param>
        /// <returns>导入的变量清单</returns>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入阿里云MQTT变量物模型...");
            JArray variableJArray = null;
            string filePath = param.Value<string>("FilePath");
            // ReadAllText is outside any try block, so a missing or unreadable file raises to the
            // caller. An empty file leads to a null result.
            string tslContent = File.ReadAllText(filePath);
            if (tslContent != null && tslContent.Length >= 1)
            {
                JToken tslJToken = null;
                try
                {
                    // A parse failure, including a document whose root is not an object, is logged
                    // and leaves tslJToken null. That falls through to a null result rather than
                    // an exception.
                    tslJToken = JObject.Parse(tslContent);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法识别的物模型：" + (tslJToken == null ? null : tslJToken.ToString()));
                }
                JArray propertiesJArray = null;
                if (tslJToken != null)
                {
                    // The as cast gives null when properties is missing or is not an array, and
                    // the method then returns null.
                    propertiesJArray = tslJToken["properties"] as JArray;
                }
                if (propertiesJArray != null && propertiesJArray.Count >= 1)
                {
                    variableJArray = new JArray();
                    foreach (JToken propertyJToken in propertiesJArray)
                    {
                        string identifier = propertyJToken.Value<string>("identifier");
                        // The identifier comparison is case-sensitive, so only this exact spelling
                        // is skipped.
                        if (identifier == "GeoLocation")    //在数据结构模型中，此属性表示物模型地址位置信息，该信息不属于变量物模型，因此应跳过，不允许导入
                        {
                            continue;
                        }
                        string accessMode = propertyJToken.Value<string>("accessMode");
                        // The dataType object is sent whole, so its type and specs decide the
                        // name. For example, type "int" with min "0" and max "255", resolved the
                        // way GetDataTypeByValue does, gives USINT.
                        JToken dataTypeValueJToken = propertyJToken["dataType"];

                        log.Debug("调用配置模块获取阿里云MQTT数据类型");
                        JToken dataTypeJToken = null;
                        ServerClient
                            .CreateRequest("/Config/MQTT/Aliyun/GetDataTypeByValue", dataTypeValueJToken)
                            .Success(delegate (object dataTypeObject)
                            {
                                log.Debug("配置模块成功获取阿里云MQTT数据类型");
                                dataTypeJToken = dataTypeObject as JToken;
                            })
                            .Error(delegate (Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取阿里云MQTT数据类型");
                            })
                            .Request();
                        if (dataTypeJToken == null)
                        {
                            log.Error("无法识别的阿里云MQTTAMV数据类型：{0}", dataTypeValueJToken.ToString());
                            continue;
                        }
                        string dataType = dataTypeJToken.Value<string>("Name");

                        log.Debug("调用配置模块获取阿里云MQTT读写类型");
                        JToken ioTypeJToken = null;
                        ServerClient
                            .CreateRequest("/Config/MQTT/Aliyun/GetIOTypeByAMValue", accessMode)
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
                            log.Error("无法识别的阿里云MQTTAMV读写类型：{0}", accessMode);
                            continue;
                        }
                        // The IO type's Value field becomes the variable's IOType, the counterpart
                        // of the AMValue used on export.
                        string iOType = ioTypeJToken.Value<string>("Value");

                        string variableIOType = iOType;
                        string variableName = identifier;
                        string variableDataType = dataType;
                        string variableDescription = propertyJToken.Value<string>("name");
                        JToken variableJToken = new JObject();
                        variableJToken["Name"] = variableName;
                        variableJToken["DataType"] = variableDataType;
                        variableJToken["IOType"] = variableIOType;
                        // OPC is always false on imported variables, and Description takes the
                        // property's name field.
                        variableJToken["OPC"] = false;
                        variableJToken["Description"] = variableDescription;
                        variableJArray.Add(variableJToken);
                    }
                }
            }
            log.Debug("导入完成");
            // Callers get null when no variable was produced, never an empty array.
            return variableJArray != null && variableJArray.Count > 0 ? variableJArray : null;
        }
    }
}

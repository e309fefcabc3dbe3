/*
 * Reads a thing-model JSON file of the shape the export service writes and turns it into
 * server-style variable lists. The systemData entries are indexed by name and matched against the
 * hardware module's system variable list, so the result follows the hardware list: matched
 * variables take the file's settings and are enabled, while the rest are kept but disabled. Each
 * normData entry has its accessMode mapped back to an IOType through the config module. The
 * returned object uses the SystemVariableList and VariableList keys that UpdateVariableList reads,
 * and it stays empty when the file is empty or not a JSON object.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IImportSytavikMQTTTSLVariableService), Name = "ImportSytavikMQTTTSLVariableService")]
    public class ImportSytavikMQTTTSLVariableServiceImpl : IImportSytavikMQTTTSLVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Only FilePath is read from param. The returned object starts empty and gains keys as
        /// each section is converted.
        /// </summary>
        public JToken ImportVariableList(JToken param)
        {
            log.Debug("导入创恒MQTT变量物模型...");
            JToken updateVariableListParam = new JObject();

            //-1 获取传入参数
            string filePath = param.Value<string>("FilePath");

            //0 读取文件
            string content = File.ReadAllText(filePath);
            // An empty file returns the empty result object unchanged.
            if (content == null || content.Length < 1)
            {
                //不作修改，直接返回
                log.Debug("导入完成");
                return updateVariableListParam;
            }

            //将导入的物模型反序列化为JToken类型
            JToken tslJToken = null;
            try
            {
                // JObject.Parse rejects text that is not a JSON object. The exception is logged,
                // tslJToken stays null, and the empty result is returned.
                tslJToken = JObject.Parse(content);
            }catch(Exception ex)
            {
                log.Error(ex, "无法识别的物模型："+tslJToken);
            }
            if (tslJToken == null)
            {
                log.Debug("导入完成");
                return updateVariableListParam;
            }

            //查询归一模型内的 系统主题/变量段TSLSystemDataSubJArray
            JArray systemDataJArray = tslJToken["systemData"] as JArray;
            Dictionary<string, JToken> systemVariableDictionary = new Dictionary<string, JToken>(); //子物模型中系统变量的字典
            if (systemDataJArray != null && systemDataJArray.Count > 0)
            {
                foreach (JToken systemDataSubJToken in systemDataJArray)
                {
                    // On duplicate names the first entry wins. An entry without a name gives a
                    // null key, which makes the dictionary throw ArgumentNullException.
                    string name = systemDataSubJToken.Value<string>("name");
                    //只允许出现子物模型中的系统变量同名
                    if (!systemVariableDictionary.ContainsKey(name))
                    {
                        systemVariableDictionary.Add(name, systemDataSubJToken);
                    }
                }

            }//end if systemDataJArray.Count > 0

            //调用硬件模块获取系统变量列表
            log.Debug("调用硬件模块获取创恒MQTT系统变量列表");
            JArray hardwareVariableJArray = null;

            // The hardware list is requested with no argument and read right after Request(). If
            // it is null or empty, no SystemVariableList is set.
            ServerClient.CreateRequest("/Hardware/MQTT/Sytavik/System/GetVariableList",null)
                .Success(hardwareVariableListObject =>
                {
                    log.Debug("硬件模块成功获取创恒MQTT系统变量列表");
                    hardwareVariableJArray = hardwareVariableListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件模块未能成功获取创恒MQTT系统变量列表");
                })
                .Request();


            //映射后结果作为参数传入 在local项目中通过调用system service遍历修改服务端
            if (hardwareVariableJArray != null && hardwareVariableJArray.Count > 0)
            {
                JArray systemVariableJArray = new JArray();

                foreach(JToken hardwareVariableJToken in hardwareVariableJArray)
                {
                    JToken systemVariableJToken = null;

                    string hardwareVariableName = hardwareVariableJToken.Value<string>("Name");
                    //若物模型中存在同名系统变量，则将映射后的物模型数据复制过来
                    if (systemVariableDictionary.ContainsKey(hardwareVariableName))
                    {
                        // Only dataType, qos, records and description come from the file. OPC
                        // false, Interval 0 and Enable true are fixed, and the file's topic is
                        // ignored.
                        JToken systemVariableTemplateJToken = systemVariableDictionary[hardwareVariableName];

                        string dataType = systemVariableTemplateJToken.Value<string>("dataType");
                        string qos = systemVariableTemplateJToken.Value<string>("qos");
                        bool records = systemVariableTemplateJToken.Value<bool>("records");
                        string description = systemVariableTemplateJToken.Value<string>("description");

                        systemVariableJToken = new JObject();
                        systemVariableJToken["Name"] = hardwareVariableName;
                        systemVariableJToken["DataType"] = dataType;
                        systemVariableJToken["QoS"] = qos;
                        systemVariableJToken["OPC"] = false;
                        systemVariableJToken["Interval"] = 0;
                        systemVariableJToken["History"] = records;
                        systemVariableJToken["Enable"] = true;
                        systemVariableJToken["Description"] = description;

                    }
                    else //若不存在，则禁用该变量
                    {
                        // The hardware entry is kept with Enable false, so hardware variables
                        // missing from the file stay listed but disabled. File variables with no
                        // hardware match are dropped.
                        systemVariableJToken = hardwareVariableJToken;

                        systemVariableJToken["Enable"] = false;

                    }


                    //加入数组
                    systemVariableJArray.Add(systemVariableJToken);

                }


                if(systemVariableJArray.Count > 0)
                {
                    updateVariableListParam["SystemVariableList"] = systemVariableJArray;
                }


            }



            JArray variableJArray = tslJToken["normData"] as JArray;
            // With no normData, the result carries only the system list, if one was built.
            if (variableJArray == null || variableJArray.Count < 1)
            {
                log.Debug("导入完成");
                return updateVariableListParam;
            }
            //查询归一模型内的 普通变量段TSLVariableSubJArray
            JArray normDataJArray = new JArray();

            foreach (JToken normDataSubJToken in variableJArray)
            {
                string name = normDataSubJToken.Value<string>("name");
                string dataType = normDataSubJToken.Value<string>("dataType");
                string accessMode = normDataSubJToken.Value<string>("accessMode");
                string qos = normDataSubJToken.Value<string>("qos");
                bool records = normDataSubJToken.Value<bool>("records");
                string description = normDataSubJToken.Value<string>("description");

                //获取TMV读写类型
                log.Debug("调用配置模块获取创恒MQTT读写类型");
                JToken ioTypeJToken = null;

                // Reverse of the export mapping: the TMV access mode is looked up to get the
                // stored IOType value.
                ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByTMValue", accessMode)
                    .Success(ioTypeObject =>
                    {
                        log.Debug("配置模块成功获取创恒MQTT读写类型");
                        ioTypeJToken = ioTypeObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取创恒MQTT读写类型");
                    })
                    .Request();

                // An unknown accessMode drops only this variable, and the loop moves on to the
                // next.
                if (ioTypeJToken == null)
                {
                    log.Error("无法识别的TMV读写类型：" + accessMode);
                    continue;
                }

                string ioType = ioTypeJToken.Value<string>("Value"); //普通变量表中的 读写类型

                JToken convertedNormDataSubJToken = new JObject();
                convertedNormDataSubJToken["Name"] = name;
                convertedNormDataSubJToken["DataType"] = dataType;
                convertedNormDataSubJToken["IOType"] = ioType;
                convertedNormDataSubJToken["QoS"] = qos;
                // OPC and Interval get the same fixed defaults as the system variables.
                convertedNormDataSubJToken["OPC"] = false;
                convertedNormDataSubJToken["Interval"] = 0;
                convertedNormDataSubJToken["History"] = records;
                convertedNormDataSubJToken["Description"] = description;

                normDataJArray.Add(convertedNormDataSubJToken);


            }

            //若变量段中的数量大于0 则放入待传参数
            updateVariableListParam["VariableList"] = normDataJArray;

            log.Debug("导入完成");
            return updateVariableListParam;
        }

    }
}

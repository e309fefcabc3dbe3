/*
 * Keeps a fixed catalogue of fourteen named data types and answers lookups against it. Each entry
 * holds a Name, a Value made of a type string and a specs object, and an OrderNumber. The
 * constructor fills the private list once, and the three public methods only read it after that.
 * GetDataTypeList returns the whole catalogue and GetDataTypeByName matches on Name.
 * GetDataTypeByValue works back from a type-and-specs object to a name, then reuses the same name
 * match. Every result is a deep copy, so callers can edit what they get without changing the
 * catalogue.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 此类实现了获取配置的阿里云MQTT数据类型清单接口
    /// 清单包括阿里云数据结构模型支持的所有数据类型
    /// </summary>
    [AppService(Name = "AliyunMQTTDataTypeConfigService", Type = typeof(IAliyunMQTTDataTypeConfigService))]
    public class AliyunMQTTDataTypeConfigServiceImpl : IAliyunMQTTDataTypeConfigService
    {
        /// <summary>
        /// 数据类型列表
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// 构造方法
        /// </summary>
        public AliyunMQTTDataTypeConfigServiceImpl()
        {
            // The list must exist before any getter runs, because every getter iterates it without
            // a null check.
            InitDataTypeList();
        }

        /// <summary>
        /// 获取数据类型列表
        /// </summary>
        /// <returns>数据类型列表</returns>
        public JArray GetDataTypeList()
        {
            // A fresh array is built on each call, with entries in insertion order, which is also
            // ascending OrderNumber from 0 to 13.
            JArray jArray = new JArray();
            foreach (JToken valueJToken in DataTypeList)
            {
                // Cloning keeps edits made to the returned array from reaching the stored
                // catalogue entries.
                JToken newlineJToken = valueJToken.DeepClone();
                jArray.Add(newlineJToken);
            }
            return jArray;
        }

        /// <summary>
        /// 根据数据类型名称获取数据类型
        /// </summary>
        /// <param name="param">数据类型名称</param>
        /// <returns>数据类型</returns>
        public JToken GetDataTypeByName(string param)
        {
            // Stays null when nothing matches, including when param is null, since every catalogue
            // entry has a non-null Name.
            JToken resultJToken = null;
            foreach (JToken dataTypeJToken in DataTypeList)
            {
                string dataTypeName = dataTypeJToken.Value<string>("Name");
                // This is an exact, case-sensitive string match, so "int" does not find "INT". The
                // first match wins, and names are unique in the catalogue.
                if (dataTypeName == param)
                {
                    resultJToken = dataTypeJToken.DeepClone();
                    break;
                }
            }
            return resultJToken;
        }
        
        /// <summary>
        /// 根据数据类型值获取数据类型
        /// </summary>
        /// <param name="param">数据类型值</param>
        /// <returns>数据类型</returns>
        public JToken GetDataTypeByValue(JToken param)
        {
            JToken resultJToken = null;
            // Only the type string is read here, plus the specs min and max for "int". Step and
            // any other keys are ignored.
            string type = param.Value<string>("type");
            string name = null;
            // "bool", "float" and "double" each map to exactly one name without looking at specs.
            if (type == "bool")
            {
                name = "BOOL";
            }
            else if (type == "float")
            {
                name = "REAL";
            }
            else if (type == "double")
            {
                name = "LREAL";
            }
            else if (type == "int")
            {
                // For "int", min and max must both be non-empty strings or no name is chosen. The
                // name is decided by min, and max is consulted only when min is "0". Example: min
                // "-128" picks SINT whatever max says, while min "0" with max "65535" picks UINT.
                JToken specificationsJToken = param["specs"];
                string min = specificationsJToken.Value<string>("min");
                string max = specificationsJToken.Value<string>("max");
                if (min != null && min.Length > 0)
                {
                    if (max != null && max.Length > 0)
                    {
                        //-128
                        if (min == "-128")
                        {
                            name = "SINT";
                        }
                        //-32768
                        else if (min == "-32768")
                        {
                            name = "INT";
                        }
                        //-2147483648
                        else if (min == "-2147483648")
                        {
                            // This min always yields DINT, so LINT, whose specs are identical, is
                            // reached only by name.
                            name = "DINT";
                        }
                        //0
                        else if (min == "0")
                        {
                            //255
                            if (max == "255")
                            {
                                // The unsigned names chosen here win over BYTE, WORD, DWORD and
                                // TIME, which share the same ranges. Those four are reached only
                                // through GetDataTypeByName.
                                name = "USINT";
                            }
                            //65535
                            else if (max == "65535")
                            {
                                name = "UINT";
                            }
                            //4294967295
                            else if (max == "4294967295")
                            {
                                // A min of "0" with any other max, such as "100", leaves the name
                                // null, and the method then returns null.
                                name = "UDINT";
                            }
                        }
                    }
                }
            }
            // The chosen name goes through the same search as GetDataTypeByName. An unknown type
            // or an unmatched range leaves name null, and since no entry has a null Name, the
            // result is null.
            foreach (JToken dataTypeJToken in DataTypeList)
            {
                string dataTypeName = dataTypeJToken.Value<string>("Name");
                if (dataTypeName == name)
                {
                    resultJToken = dataTypeJToken.DeepClone();
                    break;
                }
            }
            return resultJToken;
        }
        
        /// <summary>
        /// 初始化数据类型列表
        /// </summary>
        private void InitDataTypeList()
        {
            // Replaces the list wholesale. Each block below follows one pattern: a new object with
            // Name, a Value holding type and specs, and an OrderNumber equal to its zero-based
            // position.
            DataTypeList = new List<JToken>();
            JToken dataTypeLowJToken;
            JToken valueJToken;
            JToken specificationsJToken;
            
            //初始数据类型
            //1
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "BOOL";
            valueJToken = new JObject();
            valueJToken["type"] = "bool";
            specificationsJToken = new JObject();
            // BOOL specs label the two values instead of giving a range, so this entry has no min,
            // max or step.
            specificationsJToken["0"] = "false";
            specificationsJToken["1"] = "true";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 0;
            DataTypeList.Add(dataTypeLowJToken);
            //2
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "SINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "-128";
            specificationsJToken["max"] = "127";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 1;
            DataTypeList.Add(dataTypeLowJToken);
            //3
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "INT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "-32768";
            specificationsJToken["max"] = "32767";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 2;
            DataTypeList.Add(dataTypeLowJToken);
            //4
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "DINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "-2147483648";
            specificationsJToken["max"] = "2147483647";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 3;
            DataTypeList.Add(dataTypeLowJToken);
            //5
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "LINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "-2147483648";
            specificationsJToken["max"] = "2147483647";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 4;
            DataTypeList.Add(dataTypeLowJToken);
            //6
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "USINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "255";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 5;
            DataTypeList.Add(dataTypeLowJToken);
            //7
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "UINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "65535";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 6;
            DataTypeList.Add(dataTypeLowJToken);
            //8
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "UDINT";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "4294967295";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 7;
            DataTypeList.Add(dataTypeLowJToken);
            //9
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "REAL";
            valueJToken = new JObject();
            valueJToken["type"] = "float";
            specificationsJToken = new JObject();
            // Float and double bounds are kept as strings like every other entry, and they use a
            // step of "0.000001" instead of "1".
            specificationsJToken["min"] = "-340282366920938463463374607431768211456";
            specificationsJToken["max"] = "340282366920938463463374607431768211456";
            specificationsJToken["step"] = "0.000001";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 8;
            DataTypeList.Add(dataTypeLowJToken);
            //10
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "LREAL";
            valueJToken = new JObject();
            valueJToken["type"] = "double";
            specificationsJToken = new JObject();
            string minString = "-179769313486231590772930519078902473361797697894230657273430081157732675805500963132708477322407536021120113879871393357658789768814416622492847430639474124377767893424865485276302219601246094119453082952085005768838150682342462881473913110540827237163350510684586298239947245938479716304835356329624224137216";
            specificationsJToken["min"] = minString;
            string maxString = "179769313486231590772930519078902473361797697894230657273430081157732675805500963132708477322407536021120113879871393357658789768814416622492847430639474124377767893424865485276302219601246094119453082952085005768838150682342462881473913110540827237163350510684586298239947245938479716304835356329624224137216";
            specificationsJToken["max"] = maxString;
            specificationsJToken["step"] = "0.000001";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 9;
            DataTypeList.Add(dataTypeLowJToken);
            //11
            dataTypeLowJToken = new JObject();
            // TIME is stored as an int with the same specs as UDINT and DWORD.
            dataTypeLowJToken["Name"] = "TIME";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "4294967295";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 10;
            DataTypeList.Add(dataTypeLowJToken);
            //12
            dataTypeLowJToken = new JObject();
            // BYTE, WORD and DWORD repeat the ranges of USINT, UINT and UDINT, so only their Name
            // tells them apart.
            dataTypeLowJToken["Name"] = "BYTE";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "255";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 11;
            DataTypeList.Add(dataTypeLowJToken);
            //13
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "WORD";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "65535";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 12;
            DataTypeList.Add(dataTypeLowJToken);
            //14
            dataTypeLowJToken = new JObject();
            dataTypeLowJToken["Name"] = "DWORD";
            valueJToken = new JObject();
            valueJToken["type"] = "int";
            specificationsJToken = new JObject();
            specificationsJToken["min"] = "0";
            specificationsJToken["max"] = "4294967295";
            specificationsJToken["step"] = "1";
            valueJToken["specs"] = specificationsJToken;
            dataTypeLowJToken["Value"] = valueJToken;
            dataTypeLowJToken["OrderNumber"] = 13;
            DataTypeList.Add(dataTypeLowJToken);
        }
    }
}

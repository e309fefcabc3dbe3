/*
 * Supplies the data types that may be chosen for a ModBus channel, depending on its function code.
 * Coil and discrete-input codes offer only BOOL, and every other code offers the eight numeric and
 * word types. The constructor builds BOOL and the list once. GetDataTypeList and GetDataTypeByName
 * read them and return deep clones, so callers cannot change the stored templates.
 */
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "ModBusDataTypeConfigService" }, Types = new Type[] { typeof(IModBusDataTypeConfigService) })]
    public class ModBusDataTypeConfigServiceImpl : IModBusDataTypeConfigService
    {
        // Kept apart from DataTypeList so it is offered only for bit-based function codes; being a
        // public field, it can be read or replaced from outside this class.
        public JToken BOOL;
        private List<JToken> DataTypeList;

        public JArray GetDataTypeList(string param)
        {
            JArray result = new JArray();
            // "1", "2" and "5/15" are the Value codes of the coil and discrete-input entries in
            // ModBusFunctionCodeConfigNewServiceImpl. Any other string, including null or "6/16",
            // yields the full list.
            if (param == "1" || param == "2" || param == "5/15")
            {
                JToken dataType = BOOL.DeepClone();
                result.Add(dataType);
            }
            else
            {
                foreach (JToken item in DataTypeList)
                {
                    JToken targetJToken = item.DeepClone();
                    result.Add(targetJToken);
                }
            }
            return result;
        }

        public JToken GetDataTypeByName(JToken param)
        {
            string code = param.Value<string>("Code");
            string dataType = param.Value<string>("Name");
            JToken result = null;
            // For a bit-based code only the name "BOOL" matches, so "INT" with code "1" returns
            // null. "BOOL" with code "3" also returns null, because BOOL is absent from
            // DataTypeList.
            if (code == "1" || code == "2" || code == "5/15")
            {
                if (dataType == "BOOL")
                {
                    result = BOOL.DeepClone();
                }
            }
            else
            {
                // Returns the first entry whose Name equals the requested name exactly and
                // case-sensitively, or null when none does.
                foreach (JToken item in DataTypeList)
                {
                    string name = item.Value<string>("Name");
                    if (name == dataType)
                    {
                        result = item.DeepClone();
                        break;
                    }
                }
            }
            return result;
        }

        public ModBusDataTypeConfigServiceImpl()
        {
            InitDataTypeList();
        }
        private void InitDataTypeList()
        {
            //BOOL类型
            BOOL = new JObject();
            BOOL["OrderNumber"] = 0;
            BOOL["Name"] = "BOOL";


            // The insertion order here is the order of the returned array, and OrderNumber runs 0
            // to 7 alongside it.
            DataTypeList = new List<JToken>();
            //整型
            JToken dataType0 = new JObject();
            dataType0["OrderNumber"] = 0;
            dataType0["Name"] = "INT";
            DataTypeList.Add(dataType0);
            //双整形
            JToken dataType1 = new JObject();
            dataType1["OrderNumber"] = 1;
            dataType1["Name"] = "DINT";
            DataTypeList.Add(dataType1);
            //无符号整形
            JToken dataType2 = new JObject();
            dataType2["OrderNumber"] = 2;
            dataType2["Name"] = "UINT";
            DataTypeList.Add(dataType2);
            //无符号双整形
            JToken Datatype3 = new JObject();
            Datatype3["OrderNumber"] = 3;
            Datatype3["Name"] = "UDINT";
            DataTypeList.Add(Datatype3);
            //单精度浮点型
            JToken Datatype4 = new JObject();
            Datatype4["OrderNumber"] = 4;
            Datatype4["Name"] = "REAL";
            DataTypeList.Add(Datatype4);
            //双精度长浮点
            JToken dataType5 = new JObject();
            dataType5["OrderNumber"] = 5;
            dataType5["Name"] = "LREAL";
            DataTypeList.Add(dataType5);
            //字类型
            JToken dataType6 = new JObject();
            dataType6["OrderNumber"] = 6;
            dataType6["Name"] = "WORD";
            DataTypeList.Add(dataType6);
            //双字类型
            JToken dataType7 = new JObject();
            dataType7["OrderNumber"] = 7;
            dataType7["Name"] = "DWORD";
            DataTypeList.Add(dataType7);
        }
    }
}

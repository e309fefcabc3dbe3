/*
 * Holds a fixed catalog of nine data types, each a JSON object with a Prefix, a Name and a Size,
 * built once in the constructor. GetDataTypeList returns deep copies of the whole catalog in
 * insertion order. GetDataTypeByName and GetDataTypeByPrefix scan it for the first exact match on
 * one field and return a copy of that entry, or null. Callers therefore cannot change the stored
 * catalog through any token they receive.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSDataTypeConfigService", Type = typeof(IMBSDataTypeConfigService))]
    public class MBSDataTypeConfigServiceImpl : IMBSDataTypeConfigService
    {
        /// <summary>
        /// These are the stored originals; they leave this class only as deep clones.
        /// </summary>
        private List<JToken> DataTypeList;

        public JArray GetDataTypeList()
        {
            JArray returnArray = new JArray();
            foreach(JToken item in DataTypeList)
            {
                JToken newItem = item.DeepClone();
                returnArray.Add(newItem);
            }
            return returnArray;
        }

        /// <summary>
        /// The comparison uses the string == operator, so it is ordinal and case-sensitive: "INT"
        /// finds the INT entry, but "int" finds nothing and returns null.
        /// </summary>
        public JToken GetDataTypeByName(string param)
        {
            JToken findResult = null;
            foreach(JToken item in DataTypeList)
            {
                // Every stored entry has a Name, so a null param matches no entry and the method
                // returns null.
                string name = item.Value<string>("Name");
                if(name == param)
                {
                    findResult = item.DeepClone();
                    break;
                }
            }
            return findResult;
        }

        /// <summary>
        /// A prefix must match in full, not as a leading substring: "VW" returns INT even though
        /// "VWU" and "VWD" start with the same letters, and "VWU" returns UINT.
        /// </summary>
        public JToken GetDataTypeByPrefix(string param)
        {
            JToken findResult = null;
            foreach (JToken item in DataTypeList)
            {
                string prefix = item.Value<string>("Prefix");
                if (prefix == param)
                {
                    findResult = item.DeepClone();
                    break;
                }
            }
            return findResult;
        }

        public MBSDataTypeConfigServiceImpl()
        {
            InitDataTypeList();
        }

        private void InitDataTypeList()
        {
            // Entries are added in the order that GetDataTypeList reports and that both lookups
            // scan, so the first match is the earliest entry added here.
            DataTypeList = new List<JToken>();

            // Each entry is a separate JObject. Size is stored as an integer token, so readers
            // should fetch it with Value<int> rather than Value<string>.
            JToken boolDataTypeToken = new JObject();
            boolDataTypeToken["Prefix"] = "VX";
            boolDataTypeToken["Name"] = "BOOL";
            boolDataTypeToken["Size"] = 1;
            boolDataTypeToken["OrderNumber"] = 0;
            DataTypeList.Add(boolDataTypeToken);

            JToken uintDataTypeToken = new JObject();
            uintDataTypeToken["Prefix"] = "VWU";
            uintDataTypeToken["Name"] = "UINT";
            uintDataTypeToken["Size"] = 16;
            uintDataTypeToken["OrderNumber"] = 1;
            DataTypeList.Add(uintDataTypeToken);

            JToken intDataTypeToken = new JObject();
            intDataTypeToken["Prefix"] = "VW";
            intDataTypeToken["Name"] = "INT";
            intDataTypeToken["Size"] = 16;
            intDataTypeToken["OrderNumber"] = 2;
            DataTypeList.Add(intDataTypeToken);

            JToken wordDataTypeToken = new JObject();
            wordDataTypeToken["Prefix"] = "VWD";
            wordDataTypeToken["Name"] = "WORD";
            wordDataTypeToken["Size"] = 16;
            wordDataTypeToken["OrderNumber"] = 3;
            DataTypeList.Add(wordDataTypeToken);

            JToken udintDataTypeToken = new JObject();
            udintDataTypeToken["Prefix"] = "VDU";
            udintDataTypeToken["Name"] = "UDINT";
            udintDataTypeToken["Size"] = 32;
            udintDataTypeToken["OrderNumber"] = 4;
            DataTypeList.Add(udintDataTypeToken);

            JToken dintDataTypeToken = new JObject();
            dintDataTypeToken["Prefix"] = "VD";
            dintDataTypeToken["Name"] = "DINT";
            dintDataTypeToken["Size"] = 32;
            dintDataTypeToken["AddrOffset"] = 5;
            DataTypeList.Add(dintDataTypeToken);

            JToken dwordDataTypeToken = new JObject();
            dwordDataTypeToken["Prefix"] = "VDD";
            dwordDataTypeToken["Name"] = "DWORD";
            dwordDataTypeToken["Size"] = 32;
            dwordDataTypeToken["OrderNumber"] = 6;
            DataTypeList.Add(dwordDataTypeToken);

            JToken realDataTypeToken = new JObject();
            realDataTypeToken["Prefix"] = "VDF";
            realDataTypeToken["Name"] = "REAL";
            realDataTypeToken["Size"] = 32;
            realDataTypeToken["OrderNumber"] = 7;
            DataTypeList.Add(realDataTypeToken);

            JToken stringDataTypeToken = new JObject();
            stringDataTypeToken["Prefix"] = "VBS";
            stringDataTypeToken["Name"] = "STRING";
            stringDataTypeToken["Size"] = 640;
            stringDataTypeToken["OrderNumber"] = 8;
            DataTypeList.Add(stringDataTypeToken);
        }
    }
}

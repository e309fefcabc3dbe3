using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Holds the Modbus register data types as JSON entries keyed by Name and Value; the list is
    /// built once in the constructor and never changed afterwards.
    /// </summary>
    [AppService(Name = "MCGSProModBusDataTypeConfigService" + "", Type = typeof(IMCGSProModBusDataTypeConfigService))]
    public class MCGSProModBusDataTypeConfigServiceImpl : IMCGSProModBusDataTypeConfigService
    {
        private static NLog.ILogger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Entries are handed out only as deep copies, so callers can edit a result without
        /// altering this list.
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// 根据输入的名称获取数据类型
        /// </summary>
        public JToken GetDataTypeByName(string param)
        {
            log.Debug("根据名称获取MCGSProModBus数据类型...");
            JToken jToken = null;
            // Linear scan that stops at the first match; if two entries shared a Name, the later
            // one could never be found.
            foreach (JToken inner in DataTypeList)
            {
                string name = inner.Value<string>("Name");
                if(name == param)
                {
                    // A deep copy keeps a caller's edits from reaching the shared entry used by
                    // later lookups.
                    jToken = inner.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            // Null when no entry matches, including for a null or empty name, because every entry
            // has a non-empty Name.
            return jToken;
        }

        /// <summary>
        /// Same rules as the name lookup, but matched on Value, for example "REAL" returns the VDF
        /// entry; null when nothing matches.
        /// </summary>
        public JToken GetDataTypeByValue(string param)
        {
            log.Debug("根据值获取MCGSProModBus数据类型...");
            JToken jToken = null;
            foreach (JToken inner in DataTypeList)
            {
                string value = inner.Value<string>("Value");
                if (value == param)
                {
                    jToken = inner.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return jToken;
        }

        public MCGSProModBusDataTypeConfigServiceImpl()
        {
            InitDataTypeList();
        }

        /// <summary>
        /// OrderNumber runs from 0 to 8 in list order. The lookups depend on Name and Value staying
        /// unique across entries.
        /// </summary>
        private void InitDataTypeList()
        {
            DataTypeList = new List<JToken>();
            JToken jToken = new JObject();
            jToken["Name"] = "VXBT";
            jToken["Value"] = "BOOL";
            jToken["VariableType"] = "INTEGER";
            jToken["RegisterType"] = "VX中间存储区";
            // The {0} placeholder is a format slot for the bit index and is left unformatted here;
            // it is the only entry with one.
            jToken["DataType"] = "通道第{0}位";
            jToken["OrderNumber"] = 0;
            DataTypeList.Add(jToken);
            JToken jToken1 = new JObject();
            jToken1["Name"] = "VWUB";
            jToken1["Value"] = "UINT";
            jToken1["VariableType"] = "SINGLE";
            jToken1["RegisterType"] = "V中间存储区";
            jToken1["DataType"] = "16位 无符号二进制";
            jToken1["OrderNumber"] = 1;
            DataTypeList.Add(jToken1);
            JToken jToken2 = new JObject();
            jToken2["Name"] = "VWB";
            jToken2["Value"] = "INT";
            jToken2["VariableType"] = "SINGLE";
            jToken2["RegisterType"] = "V中间存储区";
            jToken2["DataType"] = "16位 有符号二进制";
            jToken2["OrderNumber"] = 2;
            DataTypeList.Add(jToken2);
            JToken jToken3 = new JObject();
            jToken3["Name"] = "VDUB";
            jToken3["Value"] = "UDINT";
            jToken3["VariableType"] = "SINGLE";
            jToken3["RegisterType"] = "V中间存储区";
            jToken3["DataType"] = "32位 无符号二进制";
            jToken3["OrderNumber"] = 3;
            DataTypeList.Add(jToken3);
            JToken jToken4 = new JObject();
            jToken4["Name"] = "VDB";
            jToken4["Value"] = "DINT";
            jToken4["VariableType"] = "SINGLE";
            jToken4["RegisterType"] = "V中间存储区";
            jToken4["DataType"] = "32位 有符号二进制";
            jToken4["OrderNumber"] = 4;
            DataTypeList.Add(jToken4);
            JToken jToken5 = new JObject();
            jToken5["Name"] = "VWD";
            jToken5["Value"] = "WORD";
            jToken5["VariableType"] = "SINGLE";
            jToken5["RegisterType"] = "V中间存储区";
            jToken5["DataType"] = "16位 4位BCD";
            jToken5["OrderNumber"] = 5;
            DataTypeList.Add(jToken5);
            JToken jToken6 = new JObject();
            jToken6["Name"] = "VDD";
            jToken6["Value"] = "DWORD";
            jToken6["VariableType"] = "SINGLE";
            jToken6["RegisterType"] = "V中间存储区";
            jToken6["DataType"] = "32位 8位BCD";
            jToken6["OrderNumber"] = 6;
            DataTypeList.Add(jToken6);
            JToken jToken7 = new JObject();
            jToken7["Name"] = "VDF";
            jToken7["Value"] = "REAL";
            jToken7["VariableType"] = "SINGLE";
            jToken7["RegisterType"] = "V中间存储区";
            jToken7["DataType"] = "32位 浮点数";
            jToken7["OrderNumber"] = 7;
            DataTypeList.Add(jToken7);
            JToken jToken8 = new JObject();
            jToken8["Name"] = "VGBK";
            jToken8["Value"] = "STRING";
            jToken8["VariableType"] = "STRING";
            jToken8["RegisterType"] = "V中间存储区";
            jToken8["DataType"] = "GBK-字符串";
            jToken8["OrderNumber"] = 8;
            DataTypeList.Add(jToken8);
        }
    }
}

/*
 * Holds a fixed, in-memory table of nine data-type entries and looks them up one at a time. The
 * constructor fills the table, so both lookups work as soon as an instance exists. Each entry is a
 * JObject with Name, Value, VariableType, RegisterType, DataType and OrderNumber.
 * GetDataTypeByName matches on Name and GetDataTypeByValue matches on Value. Each lookup scans the
 * table in insertion order and returns a deep copy of the first match, or null if nothing matches.
 */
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
    [AppService(Name = "MCGSProModBusDataTypeConfigService", Type = typeof(IMCGSProModBusDataTypeConfigService))]
    public class MCGSProModBusDataTypeConfigServiceImpl : IMCGSProModBusDataTypeConfigService
    {
        private static NLog.ILogger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Filled only by InitDataTypeList and not changed afterwards by this class; both lookups
        /// read it in the order the entries were added.
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// 根据输入的名称获取数据类型
        /// </summary>
        public JToken GetDataTypeByName(string param)
        {
            log.Debug("根据名称获取MCGSProModBus数据类型...");
            // Stays null when nothing matches. A null param never matches, because every entry
            // sets Name. The == comparison is ordinal and case-sensitive, so "vxbt" does not find
            // "VXBT".
            JToken jToken = null;
            foreach (JToken inner in DataTypeList)
            {
                string name = inner.Value<string>("Name");
                if(name == param)
                {
                    // The copy means a caller that edits the result cannot change the shared
                    // table. The break keeps the first match, and all nine names are distinct
                    // anyway.
                    jToken = inner.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return jToken;
        }

        /// <summary>
        /// Same scan as GetDataTypeByName but keyed on Value. For example, "REAL" returns a copy of
        /// the VDF entry, whose VariableType is SINGLE and OrderNumber is 7. Unmatched or null
        /// input returns null.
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
            // Builds the table eagerly, so it exists before any lookup runs.
            InitDataTypeList();
        }

        private void InitDataTypeList()
        {
            // Every entry gets the same six fields. OrderNumber runs 0 to 8 in the order the
            // entries are added, and each Value string is unique, so a lookup by value is
            // unambiguous.
            DataTypeList = new List<JToken>();
            // VXBT is the only entry whose VariableType is INTEGER and whose DataType text
            // contains a {0} format placeholder; every other DataType is fixed text.
            JToken vxbt = new JObject();
            vxbt["Name"] = "VXBT";
            vxbt["Value"] = "BOOL";
            vxbt["VariableType"] = "INTEGER";
            vxbt["RegisterType"] = "VX中间存储区";
            vxbt["DataType"] = "通道第{0}位";
            vxbt["OrderNumber"] = 0;
            DataTypeList.Add(vxbt);
            JToken vwub = new JObject();
            vwub["Name"] = "VWUB";
            vwub["Value"] = "UINT";
            vwub["VariableType"] = "SINGLE";
            vwub["RegisterType"] = "V中间存储区";
            vwub["DataType"] = "16位 无符号二进制";
            vwub["OrderNumber"] = 1;
            DataTypeList.Add(vwub);
            JToken vwb = new JObject();
            vwb["Name"] = "VWB";
            vwb["Value"] = "INT";
            vwb["VariableType"] = "SINGLE";
            vwb["RegisterType"] = "V中间存储区";
            vwb["DataType"] = "16位 有符号二进制";
            vwb["OrderNumber"] = 2;
            DataTypeList.Add(vwb);
            JToken vdub = new JObject();
            vdub["Name"] = "VDUB";
            vdub["Value"] = "UDINT";
            vdub["VariableType"] = "SINGLE";
            vdub["RegisterType"] = "V中间存储区";
            vdub["DataType"] = "32位 无符号二进制";
            vdub["OrderNumber"] = 3;
            DataTypeList.Add(vdub);
            JToken vdb = new JObject();
            vdb["Name"] = "VDB";
            vdb["Value"] = "DINT";
            vdb["VariableType"] = "SINGLE";
            vdb["RegisterType"] = "V中间存储区";
            vdb["DataType"] = "32位 有符号二进制";
            vdb["OrderNumber"] = 4;
            DataTypeList.Add(vdb);
            JToken vwd = new JObject();
            vwd["Name"] = "VWD";
            vwd["Value"] = "WORD";
            vwd["VariableType"] = "SINGLE";
            vwd["RegisterType"] = "V中间存储区";
            vwd["DataType"] = "16位 4位BCD";
            vwd["OrderNumber"] = 5;
            DataTypeList.Add(vwd);
            JToken vdd = new JObject();
            vdd["Name"] = "VDD";
            vdd["Value"] = "DWORD";
            vdd["VariableType"] = "SINGLE";
            vdd["RegisterType"] = "V中间存储区";
            vdd["DataType"] = "32位 8位BCD";
            vdd["OrderNumber"] = 6;
            DataTypeList.Add(vdd);
            JToken vdf = new JObject();
            vdf["Name"] = "VDF";
            vdf["Value"] = "REAL";
            vdf["VariableType"] = "SINGLE";
            vdf["RegisterType"] = "V中间存储区";
            vdf["DataType"] = "32位 浮点数";
            vdf["OrderNumber"] = 7;
            DataTypeList.Add(vdf);
            // VGBK is the only entry whose VariableType is STRING; the other seven use SINGLE.
            JToken vgbk = new JObject();
            vgbk["Name"] = "VGBK";
            vgbk["Value"] = "STRING";
            vgbk["VariableType"] = "STRING";
            vgbk["RegisterType"] = "V中间存储区";
            vgbk["DataType"] = "GBK-字符串";
            vgbk["OrderNumber"] = 8;
            DataTypeList.Add(vgbk);
        }
    }
}

/*
 * Serves a fixed table of twelve GSD data types held in memory and built by the constructor; no
 * database is involved. Each entry is a JObject with Name, Value and Size in bits, and the three
 * OctetString entries also carry a Length in bytes. Lookups scan the list in insertion order and
 * return deep clones, so callers can edit the result without altering the shared table. Entries
 * can be found by Name, or by Value plus an optional Length that tells the OctetString entries
 * apart.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Service;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDDataTypeConfigService", Type = typeof(IGSDDataTypeConfigService))]
    public class GSDDataTypeConfigServiceImpl : IGSDDataTypeConfigService
    {

        /// <summary>
        /// 获取日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 内存列表
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// 获取数据类型列表接口
        /// </summary>
        /// <returns>列表</returns>
        public JArray GetDataTypeList()
        {
            log.Debug("获取GSD数据类型列表...");
            JArray result = null;
            // An empty table yields null rather than an empty array; since the constructor always
            // adds entries, the list normally holds all twelve.
            if (DataTypeList != null && DataTypeList.Count > 0)
            {
                result = new JArray();
                foreach (JToken type in DataTypeList)
                {
                    // Each entry is cloned so edits made by the caller never reach DataTypeList.
                    JToken clone = type.DeepClone();
                    result.Add(clone);
                }
            }
            log.Debug("获取完成");

            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取数据类型接口
        /// </summary>
        /// <param name="param">根据名称查找</param>
        /// <returns>值</returns>
        public JToken GetDataTypeByName(string param)
        {
            log.Debug("获取GSD数据类型...");

            JToken result = null;
            if (DataTypeList != null && DataTypeList.Count > 0)
            {
                foreach (JToken type in DataTypeList)
                {
                    string name = type.Value<string>("Name");
                    // The comparison is exact and case-sensitive: "INT" finds the 16-bit entry,
                    // while "int" or null finds nothing and null is returned.
                    if (name == param)
                    {
                        // The first matching entry is cloned and the scan stops, so later entries
                        // with the same Name are never reached.
                        result = type.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 获取数据类型接口
        /// </summary>
        /// <param name="param">根据值查找</param>
        /// <returns>值</returns>
        public JToken GetDataTypeByValue(JToken param)
        {
            log.Debug("获取GSD数据类型...");
            JToken result = null;
            //值
            string val = param.Value<string>("Value");
            //长度
            int length = 0;
            // A missing Length leaves length at 0, which matches no entry that carries a Length of
            // its own.
            JToken oLen = param["Length"];
            if (oLen != null)
            {
                length = oLen.Value<int>();
            }

            if (DataTypeList != null && DataTypeList.Count > 0)
            {
                foreach (JToken type in DataTypeList)
                {
                    string temp = type.Value<string>("Value");
                    int tempLen = 0;
                    JToken oTLen = type["Length"];
                    if (oTLen != null)
                    {
                        tempLen = oTLen.Value<int>();
                    }
                    // Value must match exactly; entries with a positive Length also need the
                    // requested length, others match on Value alone. Example: Value "OctetString"
                    // with Length 2 skips BYTE (Length 1) and returns WORD; "OctetString" with no
                    // Length matches none of the three and yields null; "Integer16" returns INT
                    // whatever Length is sent.
                    if (temp == val)
                    {
                        //先比较长度
                        if (tempLen > 0)
                        {
                            if (length == tempLen)
                            {
                                result = type.DeepClone();
                                break;
                            }
                        }
                        else
                        {
                            result = type.DeepClone();
                            break;
                        }
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public GSDDataTypeConfigServiceImpl()
        {
            // Filling the table here means every lookup, from the first call on, sees the full
            // list.
            InitDataTypeList();
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitDataTypeList()
        {
            // The order of the Add calls below is the order of GetDataTypeList and the search
            // order of both lookups; since the first match wins, a later entry with the same Name,
            // or the same Value and Length, would never be found.
            DataTypeList = new List<JToken>();
            //BOOL
            JToken oBOOL = new JObject();
            oBOOL["Name"] = "BOOL";
            oBOOL["Value"] = "Bit";
            oBOOL["Size"] = 1;
            DataTypeList.Add(oBOOL);
            //SINT
            JToken oSINT = new JObject();
            oSINT["Name"] = "SINT";
            oSINT["Value"] = "Integer8";
            oSINT["Size"] = 8;
            DataTypeList.Add(oSINT);
            //INT
            JToken oINT = new JObject();
            oINT["Name"] = "INT";
            oINT["Value"] = "Integer16";
            oINT["Size"] = 16;
            DataTypeList.Add(oINT);
            //DINT
            JToken oDINT = new JObject();
            oDINT["Name"] = "DINT";
            oDINT["Value"] = "Integer32";
            oDINT["Size"] = 32;
            DataTypeList.Add(oDINT);
            //USINT
            JToken oUSINT = new JObject();
            oUSINT["Name"] = "USINT";
            oUSINT["Value"] = "Unsigned8";
            oUSINT["Size"] = 8;
            DataTypeList.Add(oUSINT);
            //UINT
            JToken oUINT = new JObject();
            oUINT["Name"] = "UINT";
            oUINT["Value"] = "Unsigned16";
            oUINT["Size"] = 16;
            DataTypeList.Add(oUINT);
            //UDINT
            JToken oUDINT = new JObject();
            oUDINT["Name"] = "UDINT";
            oUDINT["Value"] = "Unsigned32";
            oUDINT["Size"] = 32;
            DataTypeList.Add(oUDINT);
            //REAL
            JToken oREAL = new JObject();
            oREAL["Name"] = "REAL";
            oREAL["Value"] = "Float32";
            oREAL["Size"] = 32;
            DataTypeList.Add(oREAL);
            //LREAL
            JToken oLREAL = new JObject();
            oLREAL["Name"] = "LREAL";
            oLREAL["Value"] = "Float64";
            oLREAL["Size"] = 64;
            DataTypeList.Add(oLREAL);
            //BYTE
            JToken oBYTE = new JObject();
            oBYTE["Name"] = "BYTE";
            oBYTE["Value"] = "OctetString";
            // Length is the byte count that separates the OctetString entries, and Size stays
            // Length times 8: BYTE is 1 byte and 8 bits.
            oBYTE["Length"] = 1;
            oBYTE["Size"] = 8;
            DataTypeList.Add(oBYTE);
            //WORD
            JToken oWORD = new JObject();
            oWORD["Name"] = "WORD";
            oWORD["Value"] = "OctetString";
            // WORD shares Value "OctetString" with BYTE and DWORD, so only its Length of 2 lets
            // GetDataTypeByValue pick it.
            oWORD["Length"] = 2;
            oWORD["Size"] = 16;
            DataTypeList.Add(oWORD);
            //DWORD
            JToken oDWORD = new JObject();
            oDWORD["Name"] = "DWORD";
            oDWORD["Value"] = "OctetString";
            // DWORD is 4 bytes, so Size is 4 × 8 = 32.
            oDWORD["Length"] = 4;
            oDWORD["Size"] = 32;
            DataTypeList.Add(oDWORD);
        }

    }
}

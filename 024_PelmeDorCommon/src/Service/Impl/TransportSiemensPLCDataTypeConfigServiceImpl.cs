/*
 * Holds a fixed table of 56 Siemens PLC data type entries, built once per instance by the
 * constructor, and answers two queries against it. Each entry is a JObject with AddressPrefix,
 * StorageArea, SizePrefix, DataType and OrderNumber, except the T and C entries, which have no
 * SizePrefix. GetDataTypeList returns deep copies of all entries in table order.
 * GetAddressPrefixByDataType returns a deep copy of the first entry whose StorageArea and DataType
 * match the request. The list is filled before either query can run and is only read afterwards,
 * and both queries hand out clones, so callers cannot change the shared table.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 运输西门子PLC数据类型配置服务实现
    /// </summary>
    [AppService(Name = "TransportSiemensPLCDataTypeConfigService", Type = typeof(ITransportSiemensPLCDataTypeConfigService))]
    public class TransportSiemensPLCDataTypeConfigServiceImpl : ITransportSiemensPLCDataTypeConfigService
    {
        /// <summary>
        /// Static, so every instance writes through the same class logger; this class only emits
        /// Debug messages, one before and one after each query.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 数据类型列表
        /// </summary>
        List<JToken> DataTypeList;
        /// <summary>
        /// 获取PLC数据类型列表
        /// </summary>
        public JArray GetDataTypeList()
        {
            log.Debug("获取西门子PLC数据类型列表...");
            // Builds a fresh array on every call, so two callers never share the same returned
            // JArray.
            JArray result = new JArray();
            // Iterates in insertion order, so the result keeps the order InitDataTypeList used:
            // the entry with OrderNumber 0 comes first and the one with 55 comes last.
            foreach (JToken plcDataType in DataTypeList)
            {
                // The clone matters because DataTypeList is the only copy of the table. Adding the
                // original token would attach it to the returned array, and a caller editing it
                // would change what later calls see. Each call therefore allocates 56 new objects.
                JToken newPlcDataType = plcDataType.DeepClone();
                result.Add(newPlcDataType);
            }
            log.Debug("获取完成");
            // result is created above and is never null here, so the test reduces to Count > 0. An
            // empty list makes the method return null rather than an empty array, and callers have
            // to handle that. With the 56 entries the constructor adds, the array is returned.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }
        /// <summary>
        /// 根据PLC数据类型获取PLC地址前缀
        /// </summary>
        public JToken GetAddressPrefixByDataType(JToken param)
        {
            // Despite its name, the method returns a clone of the whole matching entry with all
            // its fields, not only the prefix string. The caller reads AddressPrefix, or
            // SizePrefix, from the returned object.
            log.Debug("根据西门子PLC数据类型获取西门子PLC地址前缀...");
            // Stays null unless a match is found, which is the method's "not found" answer.
            JToken result = null;
            // Value<string> on the request gives null when the key is absent. A null param fails
            // here before any search.
            string storageArea = param.Value<string>("StorageArea");
            string dataType = param.Value<string>("DataType");
            // A linear scan over the 56 entries, which is cheap at this size and keeps the first
            // match in table order.
            foreach (JToken plcDataType in DataTypeList)
            {
                string tempStorageArea = plcDataType.Value<string>("StorageArea");
                string tempDataType = plcDataType.Value<string>("DataType");
                // String == is an ordinal, case-sensitive comparison, so "bool" does not match
                // "BOOL". Every table entry has a non-null StorageArea and DataType, so a request
                // with either key missing never matches. Example: StorageArea "M" and DataType
                // "INT" first match the entry with OrderNumber 13, giving AddressPrefix "MW" and
                // SizePrefix "W". StorageArea "AI" with DataType "BOOL" matches nothing, because
                // AI only has WORD, INT and UINT.
                if (tempStorageArea == storageArea && tempDataType == dataType)
                {
                    // Cloned for the same reason as in GetDataTypeList: the caller may modify the
                    // returned object without touching the shared table.
                    result = plcDataType.DeepClone();
                    // Each StorageArea and DataType pair occurs at most once in the table, so
                    // breaking early only saves work and does not change which entry is returned.
                    break;
                }
            }
            log.Debug("获取完成");
            // Returns null when no entry matches, so callers must check before reading
            // AddressPrefix.
            return result;
        }
        /// <summary>
        /// Both query methods iterate DataTypeList without a null check, so the list has to be
        /// built here before any method can be called.
        /// </summary>
        public TransportSiemensPLCDataTypeConfigServiceImpl()
        {
            // Every instance builds its own list of 56 new JObjects, so separate instances share
            // no table state.
            InitDataTypeList();
        }
        /// <summary>
        /// 初始化DataType列表
        /// </summary>
        private void InitDataTypeList()
        {
            // Assigns a new list rather than appending, so the table holds exactly the entries
            // added below. It is only called from the constructor.
            DataTypeList = new List<JToken>();

            // Every entry follows the same pattern. StorageArea and DataType form the lookup key.
            // SizePrefix is X for BOOL, B for BYTE, SINT and USINT, W for WORD, INT and UINT, and
            // D for DWORD, DINT, UDINT and REAL. OrderNumber equals the entry's index in the list.
            // Nothing in this class reads OrderNumber, but GetDataTypeList returns it to callers.
            JToken plcDataType1 = new JObject();
            plcDataType1["AddressPrefix"] = "I";
            plcDataType1["StorageArea"] = "I";
            plcDataType1["SizePrefix"] = "X";
            plcDataType1["DataType"] = "BOOL";
            plcDataType1["OrderNumber"] = 0;
            DataTypeList.Add(plcDataType1);

            // Q mirrors I: a single BOOL entry whose AddressPrefix is the bare area name.
            JToken plcDataType2 = new JObject();
            plcDataType2["AddressPrefix"] = "Q";
            plcDataType2["StorageArea"] = "Q";
            plcDataType2["SizePrefix"] = "X";
            plcDataType2["DataType"] = "BOOL";
            plcDataType2["OrderNumber"] = 1;
            DataTypeList.Add(plcDataType2);

            // The AI group has only the three word-sized types. Unlike the M, S, SM and V groups,
            // its AddressPrefix stays "AI" and is not extended with the W size letter.
            JToken plcDataType3 = new JObject();
            plcDataType3["AddressPrefix"] = "AI";
            plcDataType3["StorageArea"] = "AI";
            plcDataType3["SizePrefix"] = "W";
            plcDataType3["DataType"] = "WORD";
            plcDataType3["OrderNumber"] = 2;
            DataTypeList.Add(plcDataType3);

            JToken plcDataType4 = new JObject();
            plcDataType4["AddressPrefix"] = "AI";
            plcDataType4["StorageArea"] = "AI";
            plcDataType4["SizePrefix"] = "W";
            plcDataType4["DataType"] = "INT";
            plcDataType4["OrderNumber"] = 3;
            DataTypeList.Add(plcDataType4);

            JToken plcDataType5 = new JObject();
            plcDataType5["AddressPrefix"] = "AI";
            plcDataType5["StorageArea"] = "AI";
            plcDataType5["SizePrefix"] = "W";
            plcDataType5["DataType"] = "UINT";
            plcDataType5["OrderNumber"] = 4;
            DataTypeList.Add(plcDataType5);

            // AQ repeats the AI layout at OrderNumber 5 to 7, again keeping the bare area name as
            // the prefix for all three word types.
            JToken plcDataType6 = new JObject();
            plcDataType6["AddressPrefix"] = "AQ";
            plcDataType6["StorageArea"] = "AQ";
            plcDataType6["SizePrefix"] = "W";
            plcDataType6["DataType"] = "WORD";
            plcDataType6["OrderNumber"] = 5;
            DataTypeList.Add(plcDataType6);

            JToken plcDataType7 = new JObject();
            plcDataType7["AddressPrefix"] = "AQ";
            plcDataType7["StorageArea"] = "AQ";
            plcDataType7["SizePrefix"] = "W";
            plcDataType7["DataType"] = "INT";
            plcDataType7["OrderNumber"] = 6;
            DataTypeList.Add(plcDataType7);

            JToken plcDataType8 = new JObject();
            plcDataType8["AddressPrefix"] = "AQ";
            plcDataType8["StorageArea"] = "AQ";
            plcDataType8["SizePrefix"] = "W";
            plcDataType8["DataType"] = "UINT";
            plcDataType8["OrderNumber"] = 7;
            DataTypeList.Add(plcDataType8);

            // The M group holds 11 entries, OrderNumber 8 to 18. Its BOOL entry keeps the bare
            // area name "M" as its AddressPrefix.
            JToken plcDataType9 = new JObject();
            plcDataType9["AddressPrefix"] = "M";
            plcDataType9["StorageArea"] = "M";
            plcDataType9["SizePrefix"] = "X";
            plcDataType9["DataType"] = "BOOL";
            plcDataType9["OrderNumber"] = 8;
            DataTypeList.Add(plcDataType9);

            // From here on, AddressPrefix is the StorageArea followed by the SizePrefix letter.
            // For example, "M" + "B" gives "MB" for BYTE, SINT and USINT.
            JToken plcDataType10 = new JObject();
            plcDataType10["AddressPrefix"] = "MB";
            plcDataType10["StorageArea"] = "M";
            plcDataType10["SizePrefix"] = "B";
            plcDataType10["DataType"] = "BYTE";
            plcDataType10["OrderNumber"] = 9;
            DataTypeList.Add(plcDataType10);

            JToken plcDataType11 = new JObject();
            plcDataType11["AddressPrefix"] = "MB";
            plcDataType11["StorageArea"] = "M";
            plcDataType11["SizePrefix"] = "B";
            plcDataType11["DataType"] = "SINT";
            plcDataType11["OrderNumber"] = 10;
            DataTypeList.Add(plcDataType11);

            JToken plcDataType12 = new JObject();
            plcDataType12["AddressPrefix"] = "MB";
            plcDataType12["StorageArea"] = "M";
            plcDataType12["SizePrefix"] = "B";
            plcDataType12["DataType"] = "USINT";
            plcDataType12["OrderNumber"] = 11;
            DataTypeList.Add(plcDataType12);

            // Word-sized M types share the prefix "M" + "W" = "MW". Only DataType and OrderNumber
            // tell these three entries apart.
            JToken plcDataType13 = new JObject();
            plcDataType13["AddressPrefix"] = "MW";
            plcDataType13["StorageArea"] = "M";
            plcDataType13["SizePrefix"] = "W";
            plcDataType13["DataType"] = "WORD";
            plcDataType13["OrderNumber"] = 12;
            DataTypeList.Add(plcDataType13);

            JToken plcDataType14 = new JObject();
            plcDataType14["AddressPrefix"] = "MW";
            plcDataType14["StorageArea"] = "M";
            plcDataType14["SizePrefix"] = "W";
            plcDataType14["DataType"] = "INT";
            plcDataType14["OrderNumber"] = 13;
            DataTypeList.Add(plcDataType14);

            JToken plcDataType15 = new JObject();
            plcDataType15["AddressPrefix"] = "MW";
            plcDataType15["StorageArea"] = "M";
            plcDataType15["SizePrefix"] = "W";
            plcDataType15["DataType"] = "UINT";
            plcDataType15["OrderNumber"] = 14;
            DataTypeList.Add(plcDataType15);

            // Double-word M types share the prefix "MD". REAL is grouped here with DWORD, DINT and
            // UDINT, all with SizePrefix D.
            JToken plcDataType16 = new JObject();
            plcDataType16["AddressPrefix"] = "MD";
            plcDataType16["StorageArea"] = "M";
            plcDataType16["SizePrefix"] = "D";
            plcDataType16["DataType"] = "DWORD";
            plcDataType16["OrderNumber"] = 15;
            DataTypeList.Add(plcDataType16);

            JToken plcDataType17 = new JObject();
            plcDataType17["AddressPrefix"] = "MD";
            plcDataType17["StorageArea"] = "M";
            plcDataType17["SizePrefix"] = "D";
            plcDataType17["DataType"] = "DINT";
            plcDataType17["OrderNumber"] = 16;
            DataTypeList.Add(plcDataType17);

            JToken plcDataType18 = new JObject();
            plcDataType18["AddressPrefix"] = "MD";
            plcDataType18["StorageArea"] = "M";
            plcDataType18["SizePrefix"] = "D";
            plcDataType18["DataType"] = "UDINT";
            plcDataType18["OrderNumber"] = 17;
            DataTypeList.Add(plcDataType18);

            JToken plcDataType19 = new JObject();
            plcDataType19["AddressPrefix"] = "MD";
            plcDataType19["StorageArea"] = "M";
            plcDataType19["SizePrefix"] = "D";
            plcDataType19["DataType"] = "REAL";
            plcDataType19["OrderNumber"] = 18;
            DataTypeList.Add(plcDataType19);

            // The S group copies the M group's 11 types and their prefix rule, with OrderNumber 19
            // to 29 and prefixes S, SB, SW and SD.
            JToken plcDataType20 = new JObject();
            plcDataType20["AddressPrefix"] = "S";
            plcDataType20["StorageArea"] = "S";
            plcDataType20["SizePrefix"] = "X";
            plcDataType20["DataType"] = "BOOL";
            plcDataType20["OrderNumber"] = 19;
            DataTypeList.Add(plcDataType20);

            JToken plcDataType21 = new JObject();
            plcDataType21["AddressPrefix"] = "SB";
            plcDataType21["StorageArea"] = "S";
            plcDataType21["SizePrefix"] = "B";
            plcDataType21["DataType"] = "BYTE";
            plcDataType21["OrderNumber"] = 20;
            DataTypeList.Add(plcDataType21);

            JToken plcDataType22 = new JObject();
            plcDataType22["AddressPrefix"] = "SB";
            plcDataType22["StorageArea"] = "S";
            plcDataType22["SizePrefix"] = "B";
            plcDataType22["DataType"] = "SINT";
            plcDataType22["OrderNumber"] = 21;
            DataTypeList.Add(plcDataType22);

            JToken plcDataType23 = new JObject();
            plcDataType23["AddressPrefix"] = "SB";
            plcDataType23["StorageArea"] = "S";
            plcDataType23["SizePrefix"] = "B";
            plcDataType23["DataType"] = "USINT";
            plcDataType23["OrderNumber"] = 22;
            DataTypeList.Add(plcDataType23);

            JToken plcDataType24 = new JObject();
            plcDataType24["AddressPrefix"] = "SW";
            plcDataType24["StorageArea"] = "S";
            plcDataType24["SizePrefix"] = "W";
            plcDataType24["DataType"] = "WORD";
            plcDataType24["OrderNumber"] = 23;
            DataTypeList.Add(plcDataType24);

            JToken plcDataType25 = new JObject();
            plcDataType25["AddressPrefix"] = "SW";
            plcDataType25["StorageArea"] = "S";
            plcDataType25["SizePrefix"] = "W";
            plcDataType25["DataType"] = "INT";
            plcDataType25["OrderNumber"] = 24;
            DataTypeList.Add(plcDataType25);

            JToken plcDataType26 = new JObject();
            plcDataType26["AddressPrefix"] = "SW";
            plcDataType26["StorageArea"] = "S";
            plcDataType26["SizePrefix"] = "W";
            plcDataType26["DataType"] = "UINT";
            plcDataType26["OrderNumber"] = 25;
            DataTypeList.Add(plcDataType26);

            // The double-word S entries, prefix "SD", close the S group; REAL at OrderNumber 29 is
            // its last entry.
            JToken plcDataType27 = new JObject();
            plcDataType27["AddressPrefix"] = "SD";
            plcDataType27["StorageArea"] = "S";
            plcDataType27["SizePrefix"] = "D";
            plcDataType27["DataType"] = "DWORD";
            plcDataType27["OrderNumber"] = 26;
            DataTypeList.Add(plcDataType27);

            JToken plcDataType28 = new JObject();
            plcDataType28["AddressPrefix"] = "SD";
            plcDataType28["StorageArea"] = "S";
            plcDataType28["SizePrefix"] = "D";
            plcDataType28["DataType"] = "DINT";
            plcDataType28["OrderNumber"] = 27;
            DataTypeList.Add(plcDataType28);

            JToken plcDataType29 = new JObject();
            plcDataType29["AddressPrefix"] = "SD";
            plcDataType29["StorageArea"] = "S";
            plcDataType29["SizePrefix"] = "D";
            plcDataType29["DataType"] = "UDINT";
            plcDataType29["OrderNumber"] = 28;
            DataTypeList.Add(plcDataType29);

            JToken plcDataType30 = new JObject();
            plcDataType30["AddressPrefix"] = "SD";
            plcDataType30["StorageArea"] = "S";
            plcDataType30["SizePrefix"] = "D";
            plcDataType30["DataType"] = "REAL";
            plcDataType30["OrderNumber"] = 29;
            DataTypeList.Add(plcDataType30);

            // The SM group repeats the same 11 types at OrderNumber 30 to 40. Its prefixes append
            // the size letter to the two-letter area name, giving SM, SMB, SMW and SMD.
            JToken plcDataType31 = new JObject();
            plcDataType31["AddressPrefix"] = "SM";
            plcDataType31["StorageArea"] = "SM";
            plcDataType31["SizePrefix"] = "X";
            plcDataType31["DataType"] = "BOOL";
            plcDataType31["OrderNumber"] = 30;
            DataTypeList.Add(plcDataType31);

            JToken plcDataType32 = new JObject();
            plcDataType32["AddressPrefix"] = "SMB";
            plcDataType32["StorageArea"] = "SM";
            plcDataType32["SizePrefix"] = "B";
            plcDataType32["DataType"] = "BYTE";
            plcDataType32["OrderNumber"] = 31;
            DataTypeList.Add(plcDataType32);

            JToken plcDataType33 = new JObject();
            plcDataType33["AddressPrefix"] = "SMB";
            plcDataType33["StorageArea"] = "SM";
            plcDataType33["SizePrefix"] = "B";
            plcDataType33["DataType"] = "SINT";
            plcDataType33["OrderNumber"] = 32;
            DataTypeList.Add(plcDataType33);

            JToken plcDataType34 = new JObject();
            plcDataType34["AddressPrefix"] = "SMB";
            plcDataType34["StorageArea"] = "SM";
            plcDataType34["SizePrefix"] = "B";
            plcDataType34["DataType"] = "USINT";
            plcDataType34["OrderNumber"] = 33;
            DataTypeList.Add(plcDataType34);

            JToken plcDataType35 = new JObject();
            plcDataType35["AddressPrefix"] = "SMW";
            plcDataType35["StorageArea"] = "SM";
            plcDataType35["SizePrefix"] = "W";
            plcDataType35["DataType"] = "WORD";
            plcDataType35["OrderNumber"] = 34;
            DataTypeList.Add(plcDataType35);

            JToken plcDataType36 = new JObject();
            plcDataType36["AddressPrefix"] = "SMW";
            plcDataType36["StorageArea"] = "SM";
            plcDataType36["SizePrefix"] = "W";
            plcDataType36["DataType"] = "INT";
            plcDataType36["OrderNumber"] = 35;
            DataTypeList.Add(plcDataType36);

            JToken plcDataType37 = new JObject();
            plcDataType37["AddressPrefix"] = "SMW";
            plcDataType37["StorageArea"] = "SM";
            plcDataType37["SizePrefix"] = "W";
            plcDataType37["DataType"] = "UINT";
            plcDataType37["OrderNumber"] = 36;
            DataTypeList.Add(plcDataType37);

            // Double-word SM entries, prefix "SMD", follow the same DWORD, DINT, UDINT, REAL order
            // as the M and S groups.
            JToken plcDataType38 = new JObject();
            plcDataType38["AddressPrefix"] = "SMD";
            plcDataType38["StorageArea"] = "SM";
            plcDataType38["SizePrefix"] = "D";
            plcDataType38["DataType"] = "DWORD";
            plcDataType38["OrderNumber"] = 37;
            DataTypeList.Add(plcDataType38);

            JToken plcDataType39 = new JObject();
            plcDataType39["AddressPrefix"] = "SMD";
            plcDataType39["StorageArea"] = "SM";
            plcDataType39["SizePrefix"] = "D";
            plcDataType39["DataType"] = "DINT";
            plcDataType39["OrderNumber"] = 38;
            DataTypeList.Add(plcDataType39);

            JToken plcDataType40 = new JObject();
            plcDataType40["AddressPrefix"] = "SMD";
            plcDataType40["StorageArea"] = "SM";
            plcDataType40["SizePrefix"] = "D";
            plcDataType40["DataType"] = "UDINT";
            plcDataType40["OrderNumber"] = 39;
            DataTypeList.Add(plcDataType40);

            JToken plcDataType41 = new JObject();
            plcDataType41["AddressPrefix"] = "SMD";
            plcDataType41["StorageArea"] = "SM";
            plcDataType41["SizePrefix"] = "D";
            plcDataType41["DataType"] = "REAL";
            plcDataType41["OrderNumber"] = 40;
            DataTypeList.Add(plcDataType41);

            // The V group repeats the 11 types once more at OrderNumber 41 to 51, with prefixes V,
            // VB, VW and VD.
            JToken plcDataType42 = new JObject();
            plcDataType42["AddressPrefix"] = "V";
            plcDataType42["StorageArea"] = "V";
            plcDataType42["SizePrefix"] = "X";
            plcDataType42["DataType"] = "BOOL";
            plcDataType42["OrderNumber"] = 41;
            DataTypeList.Add(plcDataType42);

            JToken plcDataType43 = new JObject();
            plcDataType43["AddressPrefix"] = "VB";
            plcDataType43["StorageArea"] = "V";
            plcDataType43["SizePrefix"] = "B";
            plcDataType43["DataType"] = "BYTE";
            plcDataType43["OrderNumber"] = 42;
            DataTypeList.Add(plcDataType43);

            JToken plcDataType44 = new JObject();
            plcDataType44["AddressPrefix"] = "VB";
            plcDataType44["StorageArea"] = "V";
            plcDataType44["SizePrefix"] = "B";
            plcDataType44["DataType"] = "SINT";
            plcDataType44["OrderNumber"] = 43;
            DataTypeList.Add(plcDataType44);

            JToken plcDataType45 = new JObject();
            plcDataType45["AddressPrefix"] = "VB";
            plcDataType45["StorageArea"] = "V";
            plcDataType45["SizePrefix"] = "B";
            plcDataType45["DataType"] = "USINT";
            plcDataType45["OrderNumber"] = 44;
            DataTypeList.Add(plcDataType45);

            JToken plcDataType46 = new JObject();
            plcDataType46["AddressPrefix"] = "VW";
            plcDataType46["StorageArea"] = "V";
            plcDataType46["SizePrefix"] = "W";
            plcDataType46["DataType"] = "WORD";
            plcDataType46["OrderNumber"] = 45;
            DataTypeList.Add(plcDataType46);

            JToken plcDataType47 = new JObject();
            plcDataType47["AddressPrefix"] = "VW";
            plcDataType47["StorageArea"] = "V";
            plcDataType47["SizePrefix"] = "W";
            plcDataType47["DataType"] = "INT";
            plcDataType47["OrderNumber"] = 46;
            DataTypeList.Add(plcDataType47);

            JToken plcDataType48 = new JObject();
            plcDataType48["AddressPrefix"] = "VW";
            plcDataType48["StorageArea"] = "V";
            plcDataType48["SizePrefix"] = "W";
            plcDataType48["DataType"] = "UINT";
            plcDataType48["OrderNumber"] = 47;
            DataTypeList.Add(plcDataType48);

            // Double-word V entries end the four matching 11-entry groups. Code that relies on one
            // group's layout sees the same DataType order in M, S, SM and V.
            JToken plcDataType49 = new JObject();
            plcDataType49["AddressPrefix"] = "VD";
            plcDataType49["StorageArea"] = "V";
            plcDataType49["SizePrefix"] = "D";
            plcDataType49["DataType"] = "DWORD";
            plcDataType49["OrderNumber"] = 48;
            DataTypeList.Add(plcDataType49);

            JToken plcDataType50 = new JObject();
            plcDataType50["AddressPrefix"] = "VD";
            plcDataType50["StorageArea"] = "V";
            plcDataType50["SizePrefix"] = "D";
            plcDataType50["DataType"] = "DINT";
            plcDataType50["OrderNumber"] = 49;
            DataTypeList.Add(plcDataType50);

            JToken plcDataType51 = new JObject();
            plcDataType51["AddressPrefix"] = "VD";
            plcDataType51["StorageArea"] = "V";
            plcDataType51["SizePrefix"] = "D";
            plcDataType51["DataType"] = "UDINT";
            plcDataType51["OrderNumber"] = 50;
            DataTypeList.Add(plcDataType51);

            JToken plcDataType52 = new JObject();
            plcDataType52["AddressPrefix"] = "VD";
            plcDataType52["StorageArea"] = "V";
            plcDataType52["SizePrefix"] = "D";
            plcDataType52["DataType"] = "REAL";
            plcDataType52["OrderNumber"] = 51;
            DataTypeList.Add(plcDataType52);

            // The T entries set no SizePrefix. A caller reading that key from them with
            // Value<string> gets null, so code that builds addresses from SizePrefix must allow
            // for it. T offers only BOOL and UDINT.
            JToken plcDataType53 = new JObject();
            plcDataType53["AddressPrefix"] = "T";
            plcDataType53["StorageArea"] = "T";
            plcDataType53["DataType"] = "BOOL";
            plcDataType53["OrderNumber"] = 52;
            DataTypeList.Add(plcDataType53);

            // The second T entry shares AddressPrefix "T" with the BOOL entry. Only DataType tells
            // them apart, so a lookup must give both keys.
            JToken plcDataType54 = new JObject();
            plcDataType54["AddressPrefix"] = "T";
            plcDataType54["StorageArea"] = "T";
            plcDataType54["DataType"] = "UDINT";
            plcDataType54["OrderNumber"] = 53;
            DataTypeList.Add(plcDataType54);

            // Like T, the C entries have no SizePrefix and offer only two types, BOOL and UINT,
            // both with the bare prefix "C".
            JToken plcDataType55 = new JObject();
            plcDataType55["AddressPrefix"] = "C";
            plcDataType55["StorageArea"] = "C";
            plcDataType55["DataType"] = "BOOL";
            plcDataType55["OrderNumber"] = 54;
            DataTypeList.Add(plcDataType55);

            // The last entry, with OrderNumber 55, makes 56 entries in all. A new entry appended
            // after it would continue at 56 to keep OrderNumber equal to the list index.
            JToken plcDataType56 = new JObject();
            plcDataType56["AddressPrefix"] = "C";
            plcDataType56["StorageArea"] = "C";
            plcDataType56["DataType"] = "UINT";
            plcDataType56["OrderNumber"] = 55;
            DataTypeList.Add(plcDataType56);
        }
    }
}

/*
 * Builds, once in the constructor, a fixed table that maps Siemens PLC address prefixes such as I,
 * Q, AI, MB, MD, SMW, VD, T and C to ordered lists of JSON type entries, each holding a Name and
 * an OrderNumber. Four lookup methods read that table. Two build the key from a StorageArea and a
 * SizePrefix, and two take an address prefix directly. Each key is resolved through
 * AliasService.GetAddressPrefixByAlias, except a bare storage area with no size prefix, which is
 * used as given. Results are deep copies, and an unknown key or unmatched name gives null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using NLog;


namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Carries the service name and the interface type this class is exposed under; nothing in the
    /// class itself reads these values.
    /// </summary>
    [AppService(Name = "DataLinkSiemensPLCDataTypeConfigService", Type = typeof(IDataLinkSiemensPLCDataTypeConfigService))]
    public class DataLinkSiemensPLCDataTypeConfigServiceImpl : IDataLinkSiemensPLCDataTypeConfigService
    {
        /// <summary>
        /// A single static logger shared by every instance; the lookups only write Debug lines when
        /// they start and when they finish.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        //存放西门子数据类型集合，第一级String key为存储区域标识（尺寸单位，例如：M、MB）
        //第二级List中存放对应内存区域标识key所属的数据类型内容
        private Dictionary<String, List<JToken>> DataTypeDic;

        /// <summary>
        /// This public field is never assigned in this class and is filled from outside through the
        /// AppResource attribute. Until it is set, every lookup that needs alias resolution throws
        /// a NullReferenceException. The only lookup that does not need it is the size-prefix one
        /// with an empty SizePrefix.
        /// </summary>
        [AppResource("SiemensPLCAddressPrefixAlias")]
        public ISiemensPLCAddressPrefixAlias AliasService;

        /// <summary>
        /// Joins StorageArea and SizePrefix into a table key and returns deep copies of every type
        /// listed under it. For example, StorageArea "M" with SizePrefix "W" gives "MW". That key
        /// is passed through the alias service, and if it comes back unchanged the result is WORD,
        /// INT and UINT. With SizePrefix null or "", the key is just "M" with no alias step, and
        /// the result is a single BOOL entry.
        /// </summary>
        public JArray GetDataTypeListBySizePrefix(JToken param)
        {
            log.Debug("根据西门子PLC尺寸前缀获取西门子PLC数据类型列表...");
            JArray resultArr = null;
            // Value<String> yields null when the property is absent, so a missing SizePrefix takes
            // the same path as an empty one.
            String storageArea = param.Value<String>("StorageArea");
            String sizePrefix = param.Value<String>("SizePrefix");
            String key = storageArea;
            //如果尺寸不为空则获取带尺寸前缀的数据类型
            if (sizePrefix != null && sizePrefix.Length > 0)
            {
                key = storageArea + sizePrefix;
                // Whatever the alias service returns replaces the joined key completely, so the
                // dictionary is searched with the resolved prefix and not with the raw
                // concatenation.
                key = AliasService.GetAddressPrefixByAlias(key);
            }
            List<JToken> typeList = null;
            // On a miss, TryGetValue leaves typeList null. A null key, such as a missing
            // StorageArea with no SizePrefix, makes the Dictionary throw ArgumentNullException
            // instead.
            DataTypeDic.TryGetValue(key, out typeList);
            if (typeList != null && typeList.Count > 0)
            {
                resultArr = new JArray();
                foreach (JToken tmp in typeList)
                {
                    // Each entry is deep-cloned so that callers can edit the returned JSON without
                    // changing the shared table that later calls read.
                    JToken typeToken = tmp.DeepClone();
                    resultArr.Add(typeToken);
                }
            }
            log.Debug("获取完成");
            // An empty array is never returned. Every list built in InitDataTypeList has at least
            // one entry, so null here means the key was not found.
            if (resultArr != null && resultArr.Count > 0)
            {
                return resultArr;
            }
            return null;
        }

        /// <summary>
        /// Same result shape as GetDataTypeListBySizePrefix, but the caller passes the whole prefix
        /// string and it always goes through the alias service, even for one-letter prefixes such
        /// as "I". For example, "VD" resolving to "VD" yields DWORD, DINT, UDINT and REAL, with
        /// OrderNumber 0 to 3.
        /// </summary>
        public JArray GetDataTypeListByAddressPrefix(string param)
        {
            log.Debug("根据西门子PLC地址前缀获取西门子PLC数据类型列表...");
            JArray resultArr = null;
            List<JToken> typeList = null;
            String key =AliasService.GetAddressPrefixByAlias(param);
            DataTypeDic.TryGetValue(key, out typeList);
            if (typeList != null && typeList.Count > 0)
            {
                resultArr = new JArray();
                foreach (JToken tmp in typeList)
                {
                    JToken typeToken = tmp.DeepClone();
                    resultArr.Add(typeToken);
                }
            }
            log.Debug("获取完成");
            if (resultArr != null && resultArr.Count > 0)
            {
                return resultArr;
            }
            return null;
        }

        /// <summary>
        /// Resolves the key exactly as GetDataTypeListBySizePrefix does, then scans that list for
        /// the entry whose Name equals the requested Name. For example, StorageArea "S", SizePrefix
        /// "D" and Name "REAL" lead to key "SD" and return a copy of the fourth entry, which has
        /// OrderNumber 3. The comparison is the case-sensitive string ==, so Name "real" returns
        /// null.
        /// </summary>
        public JToken GetDataTypeBySizePrefix(JToken param)
        {
            log.Debug("根据西门子PLC尺寸前缀获取西门子PLC数据类型...");
            JToken result = null;
            String storageArea = param.Value<String>("StorageArea");
            String sizePrefix = param.Value<String>("SizePrefix");
            String typeName = param.Value<String>("Name");
            String key = storageArea;
            //如果尺寸不为空则获取带尺寸前缀的数据类型
            if (sizePrefix != null && sizePrefix.Length > 0)
            {
                key = storageArea + sizePrefix;
                key = AliasService.GetAddressPrefixByAlias(key);
            }
            List<JToken> typeList = null;
            DataTypeDic.TryGetValue(key, out typeList);
            // No Count check is needed here, because an empty list simply skips the loop and
            // leaves result null.
            if (typeList!=null)
            {
                foreach(JToken tmp in typeList)
                {
                    String name = tmp.Value<String>("Name");
                    // A missing Name in the request makes typeName null. Every table entry has a
                    // Name, so nothing matches and the method returns null.
                    if (name == typeName)
                    {
                        // Stops at the first match. Within each list built in InitDataTypeList the
                        // names are distinct, so the first match is also the only one.
                        result=tmp.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Takes AddressPrefix and Name from the JSON parameter. It resolves the prefix through the
        /// alias service unconditionally and returns a deep copy of the entry whose Name matches
        /// exactly. It returns null when the prefix or the name is not found.
        /// </summary>
        public JToken GetDataTypeByAddressPrefix(JToken param)
        {
            log.Debug("根据西门子PLC地址前缀获取西门子PLC数据类型...");
            JToken result = null;
            String addressPrefix = param.Value<String>("AddressPrefix");
            String typeName = param.Value<String>("Name");

            // The resolved value overwrites addressPrefix. A null from the alias service would
            // reach TryGetValue and throw ArgumentNullException.
            addressPrefix=AliasService.GetAddressPrefixByAlias(addressPrefix);
            List<JToken> typeList = null;
            DataTypeDic.TryGetValue(addressPrefix, out typeList);
            if (typeList != null)
            {
                foreach (JToken tmp in typeList)
                {
                    String name = tmp.Value<String>("Name");
                    if (name == typeName)
                    {
                        result = tmp.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Fills the table during construction, so it is complete before any lookup can run. No
        /// other method writes to it.
        /// </summary>
        public DataLinkSiemensPLCDataTypeConfigServiceImpl()
        {
            InitDataTypeList();
        }

        /// <summary>
        /// Creates a fresh dictionary and adds one list per prefix. Each entry's OrderNumber starts
        /// at 0 and follows insertion order, so list position and OrderNumber agree. Dictionary.Add
        /// throws ArgumentException on a repeated key, so a new prefix must use a key not already
        /// added here.
        /// </summary>
        private void InitDataTypeList()
        {
            // Uses the default string comparer, so keys are case-sensitive. A lookup key such as
            // "mw" finds nothing unless the alias service maps it to "MW".
            DataTypeDic = new Dictionary<string, List<JToken>>();
            //输入的状态位
            List<JToken> iList = new List<JToken>();
            JToken iType_Bool = new JObject();
            iType_Bool["Name"] = "BOOL";
            iType_Bool["OrderNumber"] = 0;
            iList.Add(iType_Bool);
            // The bit-sized prefixes (I, Q, M, S, SM and V) each hold exactly one BOOL entry with
            // OrderNumber 0.
            DataTypeDic.Add("I", iList);
            //输出的状态位
            List<JToken> qList = new List<JToken>();
            JToken qType_Bool = new JObject();
            qType_Bool["Name"] = "BOOL";
            qType_Bool["OrderNumber"] = 0;
            qList.Add(qType_Bool);
            DataTypeDic.Add("Q", qList);
            //输入的模拟值
            List<JToken> aiList = new List<JToken>();
            JToken aiType_WORD = new JObject();
            aiType_WORD["Name"] = "WORD";
            aiType_WORD["OrderNumber"] = 0;
            aiList.Add(aiType_WORD);
            JToken aiType_INT = new JObject();
            aiType_INT["Name"] = "INT";
            aiType_INT["OrderNumber"] = 1;
            aiList.Add(aiType_INT);
            JToken aiType_UINT = new JObject();
            aiType_UINT["Name"] = "UINT";
            aiType_UINT["OrderNumber"] = 2;
            aiList.Add(aiType_UINT);
            // AI and AQ share the same three 16-bit types in the same order as the word-sized
            // memory prefixes.
            DataTypeDic.Add("AI", aiList);
            //输出的模拟值
            List<JToken> aqList = new List<JToken>();
            JToken aqType_WORD = new JObject();
            aqType_WORD["Name"] = "WORD";
            aqType_WORD["OrderNumber"] = 0;
            aqList.Add(aqType_WORD);
            JToken aqType_INT = new JObject();
            aqType_INT["Name"] = "INT";
            aqType_INT["OrderNumber"] = 1;
            aqList.Add(aqType_INT);
            JToken aqType_UINT = new JObject();
            aqType_UINT["Name"] = "UINT";
            aqType_UINT["OrderNumber"] = 2;
            aqList.Add(aqType_UINT);
            DataTypeDic.Add("AQ", aqList);
            //标记内存位
            List<JToken> mList = new List<JToken>();
            JToken mType_Bool = new JObject();
            mType_Bool["Name"] = "BOOL";
            mType_Bool["OrderNumber"] = 0;
            mList.Add(mType_Bool);
            DataTypeDic.Add("M", mList);
            //标记内存字节
            List<JToken> mbList = new List<JToken>();
            JToken mbType_Bytes = new JObject();
            mbType_Bytes["Name"] = "BYTE";
            mbType_Bytes["OrderNumber"] = 0;
            mbList.Add(mbType_Bytes);
            JToken mbType_SINT = new JObject();
            mbType_SINT["Name"] = "SINT";
            mbType_SINT["OrderNumber"] = 1;
            mbList.Add(mbType_SINT);
            JToken mbType_USINT = new JObject();
            mbType_USINT["Name"] = "USINT";
            mbType_USINT["OrderNumber"] = 2;
            mbList.Add(mbType_USINT);
            // Every byte-sized prefix (MB, SB, SMB and VB) lists BYTE, SINT and USINT with
            // OrderNumber 0, 1 and 2.
            DataTypeDic.Add("MB", mbList);
            //标记内存字
            List<JToken> mwList = new List<JToken>();
            JToken mwType_WORD = new JObject();
            mwType_WORD["Name"] = "WORD";
            mwType_WORD["OrderNumber"] = 0;
            mwList.Add(mwType_WORD);
            JToken mwType_INT = new JObject();
            mwType_INT["Name"] = "INT";
            mwType_INT["OrderNumber"] = 1;
            mwList.Add(mwType_INT);
            JToken mwType_UINT = new JObject();
            mwType_UINT["Name"] = "UINT";
            mwType_UINT["OrderNumber"] = 2;
            mwList.Add(mwType_UINT);
            DataTypeDic.Add("MW", mwList);
            //标记内存双字
            List<JToken> mdList = new List<JToken>();
            JToken mdType_DWORD = new JObject();
            mdType_DWORD["Name"] = "DWORD";
            mdType_DWORD["OrderNumber"] = 0;
            mdList.Add(mdType_DWORD);
            JToken mdType_DINT = new JObject();
            mdType_DINT["Name"] = "DINT";
            mdType_DINT["OrderNumber"] = 1;
            mdList.Add(mdType_DINT);
            JToken mdType_UDINT = new JObject();
            mdType_UDINT["Name"] = "UDINT";
            mdType_UDINT["OrderNumber"] = 2;
            mdList.Add(mdType_UDINT);
            JToken mdType_REAL = new JObject();
            mdType_REAL["Name"] = "REAL";
            mdType_REAL["OrderNumber"] = 3;
            mdList.Add(mdType_REAL);
            // Double-word prefixes (MD, SD, SMD and VD) are the only lists with four entries, and
            // REAL is last at OrderNumber 3.
            DataTypeDic.Add("MD", mdList);
            //S7-1500
            //标记过程内存位
            List<JToken> sList = new List<JToken>();
            // The S, SB, SW and SD lists repeat the shape of M, MB, MW and MD entry for entry.
            JToken sType_Bool = new JObject();
            sType_Bool["Name"] = "BOOL";
            sType_Bool["OrderNumber"] = 0;
            sList.Add(sType_Bool);
            DataTypeDic.Add("S", sList);
            //标记过程内存字节
            List<JToken> sbList = new List<JToken>();
            JToken sbType_Bytes = new JObject();
            sbType_Bytes["Name"] = "BYTE";
            sbType_Bytes["OrderNumber"] = 0;
            sbList.Add(sbType_Bytes);
            JToken sbType_SINT = new JObject();
            sbType_SINT["Name"] = "SINT";
            sbType_SINT["OrderNumber"] = 1;
            sbList.Add(sbType_SINT);
            JToken sbType_USINT = new JObject();
            sbType_USINT["Name"] = "USINT";
            sbType_USINT["OrderNumber"] = 2;
            sbList.Add(sbType_USINT);
            DataTypeDic.Add("SB", sbList);
            //标记过程内存字
            List<JToken> swList = new List<JToken>();
            JToken swType_WORD = new JObject();
            swType_WORD["Name"] = "WORD";
            swType_WORD["OrderNumber"] = 0;
            swList.Add(swType_WORD);
            JToken swType_INT = new JObject();
            swType_INT["Name"] = "INT";
            swType_INT["OrderNumber"] = 1;
            swList.Add(swType_INT);
            JToken swType_UINT = new JObject();
            swType_UINT["Name"] = "UINT";
            swType_UINT["OrderNumber"] = 2;
            swList.Add(swType_UINT);
            DataTypeDic.Add("SW", swList);
            //标记过程内存双字
            List<JToken> sdList = new List<JToken>();
            JToken sdType_DWORD = new JObject();
            sdType_DWORD["Name"] = "DWORD";
            sdType_DWORD["OrderNumber"] = 0;
            sdList.Add(sdType_DWORD);
            JToken sdType_DINT = new JObject();
            sdType_DINT["Name"] = "DINT";
            sdType_DINT["OrderNumber"] = 1;
            sdList.Add(sdType_DINT);
            JToken sdType_UDINT = new JObject();
            sdType_UDINT["Name"] = "UDINT";
            sdType_UDINT["OrderNumber"] = 2;
            sdList.Add(sdType_UDINT);
            JToken sdType_REAL = new JObject();
            sdType_REAL["Name"] = "REAL";
            sdType_REAL["OrderNumber"] = 3;
            sdList.Add(sdType_REAL);
            DataTypeDic.Add("SD", sdList);
            //S7-200
            //标记过程内存位
            List<JToken> smList = new List<JToken>();
            // The SM family again follows the bit, byte, word and double-word pattern used for M,
            // under the keys SM, SMB, SMW and SMD.
            JToken smType_Bool = new JObject();
            smType_Bool["Name"] = "BOOL";
            smType_Bool["OrderNumber"] = 0;
            smList.Add(smType_Bool);
            DataTypeDic.Add("SM", smList);
            //标记过程内存字节
            List<JToken> smbList = new List<JToken>();
            JToken smbType_Bytes = new JObject();
            smbType_Bytes["Name"] = "BYTE";
            smbType_Bytes["OrderNumber"] = 0;
            smbList.Add(smbType_Bytes);
            JToken smbType_SINT = new JObject();
            smbType_SINT["Name"] = "SINT";
            smbType_SINT["OrderNumber"] = 1;
            smbList.Add(smbType_SINT);
            JToken smbType_USINT = new JObject();
            smbType_USINT["Name"] = "USINT";
            smbType_USINT["OrderNumber"] = 2;
            smbList.Add(smbType_USINT);
            DataTypeDic.Add("SMB", smbList);
            //标记过程内存字
            List<JToken> smwList = new List<JToken>();
            JToken smwType_WORD = new JObject();
            smwType_WORD["Name"] = "WORD";
            smwType_WORD["OrderNumber"] = 0;
            smwList.Add(smwType_WORD);
            JToken smwType_INT = new JObject();
            smwType_INT["Name"] = "INT";
            smwType_INT["OrderNumber"] = 1;
            smwList.Add(smwType_INT);
            JToken smwType_UINT = new JObject();
            smwType_UINT["Name"] = "UINT";
            smwType_UINT["OrderNumber"] = 2;
            smwList.Add(smwType_UINT);
            DataTypeDic.Add("SMW", smwList);
            //标记过程内存双字
            List<JToken> smdList = new List<JToken>();
            JToken smdType_DWORD = new JObject();
            smdType_DWORD["Name"] = "DWORD";
            smdType_DWORD["OrderNumber"] = 0;
            smdList.Add(smdType_DWORD);
            JToken smdType_DINT = new JObject();
            smdType_DINT["Name"] = "DINT";
            smdType_DINT["OrderNumber"] = 1;
            smdList.Add(smdType_DINT);
            JToken smdType_UDINT = new JObject();
            smdType_UDINT["Name"] = "UDINT";
            smdType_UDINT["OrderNumber"] = 2;
            smdList.Add(smdType_UDINT);
            JToken smdType_REAL = new JObject();
            smdType_REAL["Name"] = "REAL";
            smdType_REAL["OrderNumber"] = 3;
            smdList.Add(smdType_REAL);
            DataTypeDic.Add("SMD", smdList);
            //S7-200
            //标记内存位
            List<JToken> vList = new List<JToken>();
            // The V family uses the same four-list pattern under the keys V, VB, VW and VD.
            JToken vType_Bool = new JObject();
            vType_Bool["Name"] = "BOOL";
            vType_Bool["OrderNumber"] = 0;
            vList.Add(vType_Bool);
            DataTypeDic.Add("V", vList);
            //标记内存字节
            List<JToken> vbList = new List<JToken>();
            JToken vbType_Bytes = new JObject();
            vbType_Bytes["Name"] = "BYTE";
            vbType_Bytes["OrderNumber"] = 0;
            vbList.Add(vbType_Bytes);
            JToken vbType_SINT = new JObject();
            vbType_SINT["Name"] = "SINT";
            vbType_SINT["OrderNumber"] = 1;
            vbList.Add(vbType_SINT);
            JToken vbType_USINT = new JObject();
            vbType_USINT["Name"] = "USINT";
            vbType_USINT["OrderNumber"] = 2;
            vbList.Add(vbType_USINT);
            DataTypeDic.Add("VB", vbList);
            //标记内存字
            List<JToken> vwList = new List<JToken>();
            JToken vwType_WORD = new JObject();
            vwType_WORD["Name"] = "WORD";
            vwType_WORD["OrderNumber"] = 0;
            vwList.Add(vwType_WORD);
            JToken vwType_INT = new JObject();
            vwType_INT["Name"] = "INT";
            vwType_INT["OrderNumber"] = 1;
            vwList.Add(vwType_INT);
            JToken vwType_UINT = new JObject();
            vwType_UINT["Name"] = "UINT";
            vwType_UINT["OrderNumber"] = 2;
            vwList.Add(vwType_UINT);
            DataTypeDic.Add("VW", vwList);
            //标记内存双字
            List<JToken> vdList = new List<JToken>();
            JToken vdType_DWORD = new JObject();
            vdType_DWORD["Name"] = "DWORD";
            vdType_DWORD["OrderNumber"] = 0;
            vdList.Add(vdType_DWORD);
            JToken vdType_DINT = new JObject();
            vdType_DINT["Name"] = "DINT";
            vdType_DINT["OrderNumber"] = 1;
            vdList.Add(vdType_DINT);
            JToken vdType_UDINT = new JObject();
            vdType_UDINT["Name"] = "UDINT";
            vdType_UDINT["OrderNumber"] = 2;
            vdList.Add(vdType_UDINT);
            JToken vdType_REAL = new JObject();
            vdType_REAL["Name"] = "REAL";
            vdType_REAL["OrderNumber"] = 3;
            vdList.Add(vdType_REAL);
            DataTypeDic.Add("VD", vdList);
            //定时器
            List<JToken> tmList = new List<JToken>();
            JToken tmType_Bool = new JObject();
            tmType_Bool["Name"] = "BOOL";
            tmType_Bool["OrderNumber"] = 0;
            tmList.Add(tmType_Bool);
            JToken tmType_UDINT = new JObject();
            tmType_UDINT["Name"] = "UDINT";
            tmType_UDINT["OrderNumber"] = 1;
            tmList.Add(tmType_UDINT);
            // T holds two entries, BOOL at 0 and UDINT at 1, so a size-prefix lookup with
            // StorageArea "T" and no SizePrefix returns both.
            DataTypeDic.Add("T", tmList);
            //计数器
            List<JToken> cList = new List<JToken>();
            JToken cType_Bool = new JObject();
            cType_Bool["Name"] = "BOOL";
            cType_Bool["OrderNumber"] = 0;
            cList.Add(cType_Bool);
            JToken cType_UINT = new JObject();
            cType_UINT["Name"] = "UINT";
            cType_UINT["OrderNumber"] = 1;
            cList.Add(cType_UINT);
            // C holds BOOL at 0 and UINT at 1, and it is the last key added, so the table ends up
            // with 24 prefixes.
            DataTypeDic.Add("C", cList);
        }
    }

}

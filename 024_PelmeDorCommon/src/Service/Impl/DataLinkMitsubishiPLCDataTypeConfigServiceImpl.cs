/*
 * Keeps a fixed table of Mitsubishi PLC data types keyed by address prefix and answers lookups
 * against it. The constructor fills the table once: X, Y and M offer only BOOL, while D offers
 * WORD, INT, UINT, DWORD, DINT, UDINT and REAL with OrderNumber 0 to 6. Two methods build the key
 * from StorageArea plus SizePrefix in a JSON parameter, and two take an address prefix directly.
 * The key goes through the injected alias service in every case except a missing or empty size
 * prefix. List lookups return deep copies of all entries or null, and single lookups return a deep
 * copy of the first entry whose Name matches, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMitsubishiPLCDataTypeConfigService", Type = typeof(IDataLinkMitsubishiPLCDataTypeConfigService))]
    public class DataLinkMitsubishiPLCDataTypeConfigServiceImpl : IDataLinkMitsubishiPLCDataTypeConfigService
    {
        /*系统日志对象*/
        private static Logger log = LogManager.GetCurrentClassLogger();

        /*数据类型字典对象*/
        private Dictionary<string, List<JToken>> DataTypeDic;

        /*地址前缀别名资源*/
        [AppResource("MitsubishiPLCAddressPrefixAlias")]
        public IMitsubishiPLCAddressPrefixAlias AliasService;

        /*
         * 构造数据链路三菱数据类型配置服务实现对象
         */
        public DataLinkMitsubishiPLCDataTypeConfigServiceImpl()
        {
            // The table is built here, so it exists before any lookup; building it does not use
            // AliasService.
            this.InitDataTypeList();
        }

        /**
         * 初始化三菱PLC数据类型列表
         */
        private void InitDataTypeList()
        {
            // Keys are the resolved prefixes X, Y, M and D, and each list keeps its types in
            // OrderNumber order. Dictionary.Add throws ArgumentException on a repeated key, so
            // each prefix may be added only once. The JObjects created here are shared templates
            // that the lookups clone.
            DataTypeDic = new Dictionary<string, List<JToken>>();

            List<JToken> xDataTypeList = new List<JToken>();
            // BOOL
            JToken xBoolJToken = new JObject();
            xBoolJToken["Name"] = "BOOL";
            xBoolJToken["OrderNumber"] = 0;
            xDataTypeList.Add(xBoolJToken);
            DataTypeDic.Add("X", xDataTypeList);

            List<JToken> yDataTypeList = new List<JToken>();
            // BOOL
            JToken yBoolJToken = new JObject();
            yBoolJToken["Name"] = "BOOL";
            yBoolJToken["OrderNumber"] = 0;
            yDataTypeList.Add(yBoolJToken);
            DataTypeDic.Add("Y", yDataTypeList);

            List<JToken> mDataTypeList = new List<JToken>();
            // BOOL
            JToken mBoolJToken = new JObject();
            mBoolJToken["Name"] = "BOOL";
            mBoolJToken["OrderNumber"] = 0;
            mDataTypeList.Add(mBoolJToken);
            DataTypeDic.Add("M", mDataTypeList);

            // D is the only prefix with word and double-word types; OrderNumber follows insertion
            // order, from 0 for WORD to 6 for REAL.
            List<JToken> dDataTypeList = new List<JToken>();
            // WORD
            JToken wordJToken = new JObject();
            wordJToken["Name"] = "WORD";
            wordJToken["OrderNumber"] = 0;
            dDataTypeList.Add(wordJToken);
            // INT
            JToken intJToken = new JObject();
            intJToken["Name"] = "INT";
            intJToken["OrderNumber"] = 1;
            dDataTypeList.Add(intJToken);
            // UINT
            JToken uintJToken = new JObject();
            uintJToken["Name"] = "UINT";
            uintJToken["OrderNumber"] = 2;
            dDataTypeList.Add(uintJToken);
            // DWORD
            JToken dwordJToken = new JObject();
            dwordJToken["Name"] = "DWORD";
            dwordJToken["OrderNumber"] = 3;
            dDataTypeList.Add(dwordJToken);
            // DINT
            JToken dintJToken = new JObject();
            dintJToken["Name"] = "DINT";
            dintJToken["OrderNumber"] = 4;
            dDataTypeList.Add(dintJToken);
            // UDINT
            JToken udintJToken = new JObject();
            udintJToken["Name"] = "UDINT";
            udintJToken["OrderNumber"] = 5;
            dDataTypeList.Add(udintJToken);
            // REAL
            JToken realJToken = new JObject();
            realJToken["Name"] = "REAL";
            realJToken["OrderNumber"] = 6;
            dDataTypeList.Add(realJToken);
            DataTypeDic.Add("D", dDataTypeList);
        }

        /**
         * 根据尺寸前缀获取三菱PLC数据类型列表
         * @param param
         * @return
         */
        public JArray GetDataTypeListBySizePrefix(JToken param)
        {
            log.Debug("根据三菱PLC尺寸前缀获取三菱PLC数据类型列表...");
            JArray dataTypeJArray = null;
            string storageArea = param.Value<string>("StorageArea");
            string sizePrefix = param.Value<string>("SizePrefix");
            // 复合地址前缀
            string compoundAddressPrefix = storageArea;
            // Without a size prefix, the storage area alone is the key and skips the alias
            // service, so it must already be X, Y, M or D. With one, StorageArea "D" and
            // SizePrefix "W" are joined to "DW", and the alias service's result must be a
            // dictionary key.
            if ((null != sizePrefix) && (sizePrefix.Length > 0))
            {
                compoundAddressPrefix = storageArea + sizePrefix;
                compoundAddressPrefix = AliasService.GetAddressPrefixByAlias(compoundAddressPrefix);
            }

            List<JToken> dataTypeList = null;
            // An unknown key leaves dataTypeList null, which ends in a null return rather than an
            // empty JArray.
            DataTypeDic.TryGetValue(compoundAddressPrefix, out dataTypeList);
            if ((null != dataTypeList) && (dataTypeList.Count > 0))
            {
                dataTypeJArray = new JArray();
                foreach (JToken dataTypeJToken in dataTypeList) 
                {
                    // Cloning keeps callers from changing the shared templates in DataTypeDic
                    // through the returned array.
                    JToken DataTypeJToken = dataTypeJToken.DeepClone();
                    dataTypeJArray.Add(DataTypeJToken);
                }
            }
            log.Debug("获取完成");
            if ((null != dataTypeJArray) && (dataTypeJArray.Count > 0))
            {
                return dataTypeJArray;
            }
            else
            {
                return null;
            }
        }

        /**
         * 根据地址前缀获取三菱PLC数据类型列表
         * @param param
         * @return
         */
        public JArray GetDataTypeListByAddressPrefix(string param)
        {
            log.Debug("根据三菱PLC地址前缀获取三菱PLC数据类型列表...");
            JArray dataTypeJArray = null;

            List<JToken> dataTypeList = null;
            // 通过别名服务转换为PLC命令枚举，翻转映射关系为：PLC命令枚举 - 别名列表
            string addressPrefix = AliasService.GetAddressPrefixByAlias(param);
            // Unlike the size-prefix variant, the parameter is always passed through the alias
            // service, even when it is already a key such as "D".
            DataTypeDic.TryGetValue(addressPrefix, out dataTypeList);
            if ((null != dataTypeList) && (dataTypeList.Count > 0))
            {
                dataTypeJArray = new JArray();
                foreach (JToken dataTypeJToken in dataTypeList)
                {
                    JToken DataTypeJToken = dataTypeJToken.DeepClone();
                    dataTypeJArray.Add(DataTypeJToken);
                }
            }
            log.Debug("获取完成");
            if ((null != dataTypeJArray) && (dataTypeJArray.Count > 0))
            {
                return dataTypeJArray;
            }
            else
            {
                return null;
            }
        }

        /**
         * 根据尺寸前缀获取三菱PLC数据类型
         * @param param
         * @return
         */
        public JToken GetDataTypeBySizePrefix(JToken param)
        {
            log.Debug("根据三菱PLC尺寸前缀获取三菱PLC数据类型...");
            JToken targetDataTypeJToken = null;
            string storageArea = param.Value<string>("StorageArea");
            string sizePrefix = param.Value<string>("SizePrefix");
            string name = param.Value<string>("Name");
            // 复合地址前缀
            string compoundAddressPrefix = storageArea;
            // The key is built the same way as in GetDataTypeListBySizePrefix, so an empty
            // SizePrefix means StorageArea is used unaliased.
            if ((null != sizePrefix) && (sizePrefix.Length > 0))
            {
                compoundAddressPrefix = storageArea + sizePrefix;
                compoundAddressPrefix = AliasService.GetAddressPrefixByAlias(compoundAddressPrefix);
            }

            List<JToken> dataTypeJList = null;
            DataTypeDic.TryGetValue(compoundAddressPrefix, out dataTypeJList);
            if (null != dataTypeJList)
            {
                foreach (JToken dataTypeJToken in dataTypeJList)
                {
                    string dataTypeName = dataTypeJToken.Value<string>("Name");
                    // This is an exact, case-sensitive string comparison, so "int" does not match
                    // "INT". The first match wins, and no match or an unknown prefix returns null.
                    if (dataTypeName == name) 
                    {
                        targetDataTypeJToken = dataTypeJToken.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return targetDataTypeJToken;
        }

        /**
         * 根据地址前缀获取三菱PLC数据类型
         * @param param
         * @return
         */
        public JToken GetDataTypeByAddressPrefix(JToken param)
        {
            log.Debug("根据三菱PLC地址前缀获取三菱PLC数据类型...");
            JToken targetDataTypeJToken = null;
            string addressPrefix = param.Value<string>("AddressPrefix");
            string name = param.Value<string>("Name");
            // AddressPrefix is always aliased here, as in GetDataTypeListByAddressPrefix.
            addressPrefix = AliasService.GetAddressPrefixByAlias(addressPrefix);

            List<JToken> dataTypeJList = null;
            DataTypeDic.TryGetValue(addressPrefix, out dataTypeJList);
            if (null != dataTypeJList)
            {
                foreach (JToken dataTypeJToken in dataTypeJList)
                {
                    string dataTypeName = dataTypeJToken.Value<string>("Name");
                    if (dataTypeName == name)
                    {
                        targetDataTypeJToken = dataTypeJToken.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return targetDataTypeJToken;
        }
    }
}

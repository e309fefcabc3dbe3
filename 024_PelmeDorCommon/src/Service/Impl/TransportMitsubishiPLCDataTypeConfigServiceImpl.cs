/*
 * Holds a fixed table mapping Mitsubishi storage areas and data types to address prefixes and size
 * prefixes, and serves copies of it. The constructor builds DataTypeList once. GetDataTypeList
 * returns all entries, and GetAddressPrefixByDataType selects one by storage area and data type
 * together. The entries match those of the presentation storage-area table, except that an
 * AddressPrefix field takes the place of Name.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMitsubishiPLCDataTypeConfigService", Type = typeof(ITransportMitsubishiPLCDataTypeConfigService))]
    public class TransportMitsubishiPLCDataTypeConfigServiceImpl : ITransportMitsubishiPLCDataTypeConfigService
    {

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds ten entries with OrderNumber 0 to 9 in insertion order. In every entry,
        /// AddressPrefix equals StorageArea.
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// Returns deep copies so the shared table stays unchanged. Unlike the presentation table's
        /// GetAreaList, an empty result would give null instead of an empty array, but the
        /// constructor always adds ten entries.
        /// </summary>
        public JArray GetDataTypeList()
        {
            log.Debug("获取三菱PLC数据类型列表...");
            JArray dataTypeList = new JArray();

            foreach (JToken token in DataTypeList)
            {
                JToken dataType = token.DeepClone();
                dataTypeList.Add(dataType);
            }
            log.Debug("获取完成");

            if (dataTypeList != null && dataTypeList.Count > 0)
            {
                return dataTypeList;
            }
            return null;
        }

        /// <summary>
        /// Both fields are needed because StorageArea "D" fits seven entries. StorageArea "D" with
        /// DataType "DINT" yields the OrderNumber 7 entry, with AddressPrefix "D" and SizePrefix
        /// "D". A missing field reads as null and matches nothing, so the result is null.
        /// </summary>
        public JToken GetAddressPrefixByDataType(JToken param)
        {
            log.Debug("根据三菱PLC数据类型获取三菱PLC地址前缀...");
            JToken addressPrefix = null;
            string storageArea = param.Value<string>("StorageArea");
            string dataType = param.Value<string>("DataType");
            foreach (JToken token in DataTypeList)
            {
                string storageArea1 = token.Value<string>("StorageArea");
                string dataType1 = token.Value<string>("DataType");
                // The comparison is ordinal and case-sensitive, so "bool" finds nothing.
                if (storageArea1 == storageArea && dataType1 == dataType)
                {
                    addressPrefix = token.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return addressPrefix;
        }

        /// <summary>
        /// The table exists only after this runs, so both lookups rely on construction having
        /// completed.
        /// </summary>
        public TransportMitsubishiPLCDataTypeConfigServiceImpl()
        {
            InitDataTypeList();
        }

        private void InitDataTypeList()
        {
            DataTypeList = new List<JToken>();

            //X输入
            JToken XInput = new JObject();
            // AddressPrefix repeats StorageArea, and the lookups never read it.
            XInput["AddressPrefix"] = "X";
            XInput["StorageArea"] = "X";
            XInput["SizePrefix"] = "X";
            XInput["DataType"] = "BOOL";
            XInput["OrderNumber"] = 0;
            DataTypeList.Add(XInput);

            //Y输出
            JToken YInput = new JObject();
            YInput["AddressPrefix"] = "Y";
            YInput["StorageArea"] = "Y";
            // X, Y and M share SizePrefix "X" with DataType "BOOL", the one data type for which
            // GetPLCAddress appends a bit offset.
            YInput["SizePrefix"] = "X";
            YInput["DataType"] = "BOOL";
            YInput["OrderNumber"] = 1;
            DataTypeList.Add(YInput);

            //M
            JToken MInput = new JObject();
            MInput["AddressPrefix"] = "M";
            MInput["StorageArea"] = "M";
            MInput["SizePrefix"] = "X";
            MInput["DataType"] = "BOOL";
            MInput["OrderNumber"] = 2;
            DataTypeList.Add(MInput);

            //D 数据寄存器 1个16位的字
            JToken DataRegister1 = new JObject();
            DataRegister1["AddressPrefix"] = "D";
            DataRegister1["StorageArea"] = "D";
            // The three 16-bit types WORD, INT and UINT share SizePrefix "W".
            DataRegister1["SizePrefix"] = "W";
            DataRegister1["DataType"] = "WORD";
            DataRegister1["OrderNumber"] = 3;
            DataTypeList.Add(DataRegister1);

            //D 数据寄存器 16位的字
            JToken DataRegister2 = new JObject();
            DataRegister2["AddressPrefix"] = "D";
            DataRegister2["StorageArea"] = "D";
            DataRegister2["SizePrefix"] = "W";
            DataRegister2["DataType"] = "INT";
            DataRegister2["OrderNumber"] = 4;
            DataTypeList.Add(DataRegister2);

            //D 数据寄存器 16位的字
            JToken DataRegister3 = new JObject();
            DataRegister3["AddressPrefix"] = "D";
            DataRegister3["StorageArea"] = "D";
            DataRegister3["SizePrefix"] = "W";
            DataRegister3["DataType"] = "UINT";
            DataRegister3["OrderNumber"] = 5;
            DataTypeList.Add(DataRegister3);
            
            //D 数据寄存器 1个32位的双字
            JToken DataRegister4 = new JObject();
            DataRegister4["AddressPrefix"] = "D";
            DataRegister4["StorageArea"] = "D";
            // The four 32-bit types DWORD, DINT, UDINT and REAL share SizePrefix "D", so only
            // DataType separates them.
            DataRegister4["SizePrefix"] = "D";
            DataRegister4["DataType"] = "DWORD";
            DataRegister4["OrderNumber"] = 6;
            DataTypeList.Add(DataRegister4);


            //D 数据寄存器 32位 16进制补码的双字
            JToken DataRegister5 = new JObject();
            DataRegister5["AddressPrefix"] = "D";
            DataRegister5["StorageArea"] = "D";
            DataRegister5["SizePrefix"] = "D";
            DataRegister5["DataType"] = "DINT";
            DataRegister5["OrderNumber"] = 7;
            DataTypeList.Add(DataRegister5);

            //D 数据寄存器 32位 无符号位
            JToken DataRegister6 = new JObject();
            DataRegister6["AddressPrefix"] = "D";
            DataRegister6["StorageArea"] = "D";
            DataRegister6["SizePrefix"] = "D";
            DataRegister6["DataType"] = "UDINT";
            DataRegister6["OrderNumber"] = 8;
            DataTypeList.Add(DataRegister6);

            //D 数据寄存器  32位 浮点类型
            JToken DataRegister7 = new JObject();
            DataRegister7["AddressPrefix"] = "D";
            DataRegister7["StorageArea"] = "D";
            DataRegister7["SizePrefix"] = "D";
            DataRegister7["DataType"] = "REAL";
            DataRegister7["OrderNumber"] = 9;
            DataTypeList.Add(DataRegister7);
        }

        

    }
}

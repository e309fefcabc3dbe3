/*
 * Keeps a fixed table of Mitsubishi storage-area and data-type pairings for display and serves
 * copies of it. The constructor builds DataTypeList once. GetAreaList returns every entry, and
 * GetAreaByDataType picks one by storage area and data type together. Each entry's StorageArea and
 * SizePrefix are the two values that the address resolver's GetPLCAddress concatenates, so the
 * D/WORD entry yields prefix "DW" and the X/BOOL entry yields "XX".
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationMitsubishiPLCStorageAreaConfigService", Type = typeof(IPresentationMitsubishiPLCStorageAreaConfigService))]
    public class PresentationMitsubishiPLCStorageAreaConfigServiceImpl : IPresentationMitsubishiPLCStorageAreaConfigService
    {

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds ten entries whose OrderNumber runs from 0 to 9 in insertion order. D appears seven
        /// times, and those entries are told apart only by DataType.
        /// </summary>
        private List<JToken> DataTypeList;

        /// <summary>
        /// Deep copies keep callers from altering the table. The array is returned even if it is
        /// empty, never null.
        /// </summary>
        public JArray GetAreaList()
        {
            log.Debug("获取三菱PLC存储区域列表...");
            JArray dataTypeList = new JArray();

            foreach (JToken token in DataTypeList)
            {
                JToken dataType = token.DeepClone();
                dataTypeList.Add(dataType);
            }
            log.Debug("获取完成");
            return dataTypeList;
        }

        /// <summary>
        /// Both StorageArea and DataType must match exactly, because D alone matches seven entries.
        /// StorageArea "D" with DataType "REAL" returns the OrderNumber 9 entry, whose SizePrefix
        /// is "D". Returns a copy of the first match, or null if none matches.
        /// </summary>
        public JToken GetAreaByDataType(JToken param)
        {
            log.Debug("获取三菱PLC存储区域...");
            JToken area = null;
            string storageArea = param.Value<string>("StorageArea");
            string dataType = param.Value<string>("DataType");
            foreach (JToken token in DataTypeList)
            {
                string storageArea1 = token.Value<string>("StorageArea");
                string dataType1 = token.Value<string>("DataType");
                if (storageArea1 == storageArea && dataType1 == dataType)
                {
                    area = token.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return area;
        }

        /// <summary>
        /// The table is built here, so both public methods depend on construction having completed.
        /// </summary>
        public PresentationMitsubishiPLCStorageAreaConfigServiceImpl()
        {
            InitDataTypeList();
        }

        private void InitDataTypeList()
        {
            DataTypeList = new List<JToken>();

            //X输入                                   
            JToken XInput = new JObject();
            // Name repeats StorageArea in every entry, and the lookup never reads it.
            XInput["Name"] = "X";
            XInput["StorageArea"] = "X";
            XInput["SizePrefix"] = "X";
            XInput["DataType"] = "BOOL";
            XInput["OrderNumber"] = 0;
            DataTypeList.Add(XInput);

            //Y输出                                   
            JToken YInput = new JObject();
            YInput["Name"] = "Y";
            YInput["StorageArea"] = "Y";
            // The bit areas X, Y and M all use SizePrefix "X" and DataType "BOOL", so
            // GetPLCAddress appends a dot and bit offset for them.
            YInput["SizePrefix"] = "X";
            YInput["DataType"] = "BOOL";
            YInput["OrderNumber"] = 1;
            DataTypeList.Add(YInput);

            //M
            JToken MInput = new JObject();
            MInput["Name"] = "M";
            MInput["StorageArea"] = "M";
            MInput["SizePrefix"] = "X";
            MInput["DataType"] = "BOOL";
            MInput["OrderNumber"] = 2;
            DataTypeList.Add(MInput);

            //D 数据寄存器 1个16位的字
            JToken DataRegister1 = new JObject();
            DataRegister1["Name"] = "D";
            DataRegister1["StorageArea"] = "D";
            // SizePrefix "W" marks the 16-bit types WORD, INT and UINT.
            DataRegister1["SizePrefix"] = "W";
            DataRegister1["DataType"] = "WORD";
            DataRegister1["OrderNumber"] = 3;
            DataTypeList.Add(DataRegister1);

            //D 数据寄存器 16位的字
            JToken DataRegister2 = new JObject();
            DataRegister2["Name"] = "D";
            DataRegister2["StorageArea"] = "D";
            DataRegister2["SizePrefix"] = "W";
            DataRegister2["DataType"] = "INT";
            DataRegister2["OrderNumber"] = 4;
            DataTypeList.Add(DataRegister2);

            //D 数据寄存器 16位的字
            JToken DataRegister3 = new JObject();
            DataRegister3["Name"] = "D";
            DataRegister3["StorageArea"] = "D";
            DataRegister3["SizePrefix"] = "W";
            DataRegister3["DataType"] = "UINT";
            DataRegister3["OrderNumber"] = 5;
            DataTypeList.Add(DataRegister3);
            //D 数据寄存器 1个32位的双字
            JToken DataRegister4 = new JObject();
            DataRegister4["Name"] = "D";
            DataRegister4["StorageArea"] = "D";
            // SizePrefix "D" marks the 32-bit types DWORD, DINT, UDINT and REAL, so this entry and
            // the next three differ only in DataType and OrderNumber.
            DataRegister4["SizePrefix"] = "D";
            DataRegister4["DataType"] = "DWORD";
            DataRegister4["OrderNumber"] = 6;
            DataTypeList.Add(DataRegister4);
            //D 数据寄存器
            JToken DataRegister5 = new JObject();
            DataRegister5["Name"] = "D";
            DataRegister5["StorageArea"] = "D";
            DataRegister5["SizePrefix"] = "D";
            DataRegister5["DataType"] = "DINT";
            DataRegister5["OrderNumber"] = 7;
            DataTypeList.Add(DataRegister5);

            //D 数据寄存器
            JToken DataRegister6 = new JObject();
            DataRegister6["Name"] = "D";
            DataRegister6["StorageArea"] = "D";
            DataRegister6["SizePrefix"] = "D";
            DataRegister6["DataType"] = "UDINT";
            DataRegister6["OrderNumber"] = 8;
            DataTypeList.Add(DataRegister6);

            //D 数据寄存器  32位 浮点类型
            JToken DataRegister7 = new JObject();
            DataRegister7["Name"] = "D";
            DataRegister7["StorageArea"] = "D";
            DataRegister7["SizePrefix"] = "D";
            DataRegister7["DataType"] = "REAL";
            DataRegister7["OrderNumber"] = 9;
            DataTypeList.Add(DataRegister7);
        }

       
    }
}

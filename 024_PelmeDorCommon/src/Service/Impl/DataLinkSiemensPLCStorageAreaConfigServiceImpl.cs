/*
 * Serves a fixed table of Siemens PLC storage areas (I, Q, AI, AQ, M, S, SM, V, T, C), each a JSON
 * object with Name and OrderNumber. The constructor builds the table once, and both public methods
 * read it and return deep clones, so callers cannot change the shared entries. The area codes
 * match the keys used by the size-prefix service, where the same codes select prefix lists.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSiemensPLCStorageAreaConfigService", Type = typeof(IDataLinkSiemensPLCStorageAreaConfigService))]
    public class DataLinkSiemensPLCStorageAreaConfigServiceImpl : IDataLinkSiemensPLCStorageAreaConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Key and the entry's Name field hold the same area code.
        /// </summary>
        private Dictionary<String, JToken> AreaList;

        /// <summary>
        /// Returns clones of all areas in the dictionary's enumeration order. The result is an
        /// empty array, never null, even when the table is empty.
        /// </summary>
        public JArray GetAreaList()
        {
            log.Debug("获取西门子PLC设备存储区域列表...");
            JArray result = new JArray();
            foreach (String key in AreaList.Keys)
            {
                JToken objArea = AreaList[key];
                JToken tmpObj = objArea.DeepClone();
                result.Add(tmpObj);
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Returns a clone of the area whose key equals param exactly, or null for an unknown name
        /// such as lowercase "m". A null param makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public JToken GetAreaByName(String param)
        {
            log.Debug("根据名称获取西门子PLC设备存储区域");
            JToken objArea = null;
            JToken result = null;
            AreaList.TryGetValue(param, out objArea);
            if (objArea != null)
            {
                result = objArea.DeepClone();
            }
            log.Debug("获取完成");
            return result;
        }

        public DataLinkSiemensPLCStorageAreaConfigServiceImpl()
        {
            InitAreaList();
        }

        private void InitAreaList()
        {
            AreaList = new Dictionary<string, JToken>();
            JToken objArea1 = new JObject();
            objArea1["Name"] = "I";
            objArea1["OrderNumber"] = 0;
            AreaList.Add("I", objArea1);
            JToken objArea2 = new JObject();
            objArea2["Name"] = "Q";
            objArea2["OrderNumber"] = 1;
            AreaList.Add("Q", objArea2);
            JToken objArea3 = new JObject();
            objArea3["Name"] = "AI";
            objArea3["OrderNumber"] = 2;
            AreaList.Add("AI", objArea3);
            JToken objArea4 = new JObject();
            objArea4["Name"] = "AQ";
            objArea4["OrderNumber"] = 3;
            AreaList.Add("AQ", objArea4);
            JToken objArea5 = new JObject();
            objArea5["Name"] = "M";
            objArea5["OrderNumber"] = 4;
            AreaList.Add("M", objArea5);
            JToken objArea6 = new JObject();
            objArea6["Name"] = "S";
            objArea6["OrderNumber"] = 5;
            AreaList.Add("S", objArea6);
            JToken objArea7 = new JObject();
            objArea7["Name"] = "SM";
            objArea7["OrderNumber"] = 6;
            AreaList.Add("SM", objArea7);
            JToken objArea8 = new JObject();
            objArea8["Name"] = "V";
            objArea8["OrderNumber"] = 7;
            AreaList.Add("V", objArea8);
            JToken objArea9 = new JObject();
            objArea9["Name"] = "T";
            objArea9["OrderNumber"] = 8;
            AreaList.Add("T", objArea9);
            JToken objArea10 = new JObject();
            objArea10["Name"] = "C";
            objArea10["OrderNumber"] = 9;
            AreaList.Add("C", objArea10);
        }
    }
}

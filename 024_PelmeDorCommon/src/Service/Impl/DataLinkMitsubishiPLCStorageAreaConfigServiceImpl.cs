/*
 * Holds the fixed set of storage areas X, Y, M and D, keyed by their letter, and returns them as
 * JSON. The constructor builds the dictionary once, and both getters read it and return deep
 * clones, so callers cannot alter the shared entries.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMitsubishiPLCStorageAreaConfigService", Type = typeof(IDataLinkMitsubishiPLCStorageAreaConfigService))]
    public class DataLinkMitsubishiPLCStorageAreaConfigServiceImpl : IDataLinkMitsubishiPLCStorageAreaConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keyed by the same letter that is stored in each entry's Name; OrderNumber gives the
        /// display order 0 to 3.
        /// </summary>
        private Dictionary<string, JToken> AreaList = null;


        public JArray GetAreaList()
        {
            log.Debug("获取三菱PLC设备存储区域列表...");

            // Returns an empty array rather than null when the dictionary holds nothing.
            JArray areaJArray = new JArray();

            foreach (string areaKey in AreaList.Keys)
            {
                JToken areaJT = AreaList[areaKey];

                JToken tempJT = areaJT.DeepClone();

                areaJArray.Add(tempJT);
            }

            log.Debug("获取完成");

            return areaJArray;
        }


        public JToken GetAreaByName(string param)
        {
            log.Debug("根据名称获取三菱PLC设备存储区域");

            JToken areaJT = null;
            JToken areaClone = null;

            // An unknown name gives null; a null name makes TryGetValue throw
            // ArgumentNullException.
            AreaList.TryGetValue(param, out areaJT);

            if (areaJT != null)
            {
                areaClone = areaJT.DeepClone();
            }

            log.Debug("获取完成");

            return areaClone;
        }

        public DataLinkMitsubishiPLCStorageAreaConfigServiceImpl()
        {
            InitAreaList();
        }

        private void InitAreaList()
        {
            AreaList = new Dictionary<string, JToken>();

            JToken XJToken = new JObject();
            XJToken["Name"] = "X";
            XJToken["OrderNumber"] = 0;
            AreaList.Add("X", XJToken);

            JToken YJToken = new JObject();
            YJToken["Name"] = "Y";
            YJToken["OrderNumber"] = 1;
            AreaList.Add("Y", YJToken);

            JToken MJToken = new JObject();
            MJToken["Name"] = "M";
            MJToken["OrderNumber"] = 2;
            AreaList.Add("M", MJToken);

            JToken DJToken = new JObject();
            DJToken["Name"] = "D";
            DJToken["OrderNumber"] = 3;
            AreaList.Add("D", DJToken);
        }


    }
}

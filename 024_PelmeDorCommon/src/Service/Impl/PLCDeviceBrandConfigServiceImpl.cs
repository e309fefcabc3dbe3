/*
 * Holds a fixed in-memory list of the two supported PLC brands and serves copies of it. The
 * constructor fills BrandList once, and both lookup methods rely on that call having run. Each
 * entry pairs a translated display Name with a fixed Value key, the same strings that the brand
 * dispatchers in these services test for.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCDeviceBrandConfigService", Type = typeof(IPLCDeviceBrandConfigService))]
    public class PLCDeviceBrandConfigServiceImpl : IPLCDeviceBrandConfigService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private List<JToken> BrandList;
        

        /// <summary>
        /// Returns deep copies so callers cannot change the shared list. It returns null only if
        /// the list is empty, which the constructor's two entries rule out.
        /// </summary>
        public JArray GetBrandList()
        {
            log.Debug("获取设备品牌列表...");
            JArray brandList = new JArray();

            foreach (JToken token in BrandList)
            {
                JToken brand = token.DeepClone();
                brandList.Add(brand);
            }

            log.Debug("获取完成");

            if (brandList != null && brandList.Count > 0)
            {
                return brandList;
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match on Value that returns a copy of the first match, or null
        /// when none matches; "Siemens" finds the OrderNumber 0 entry.
        /// </summary>
        public JToken GetBrandByValue(string param)
        {
            log.Debug("根据设备品牌的值获取设备品牌...");
            JToken brand = null;
            foreach (JToken token in BrandList)
            {
                string Value = token.Value<string>("Value");
                if (Value == param)
                {
                    brand = token.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return brand;
        }

        public PLCDeviceBrandConfigServiceImpl()
        {
            InitBrandList();
        }

        private void InitBrandList()
        {
            BrandList = new List<JToken>();

            // Names are translated once, at construction, so a later language change is not
            // reflected in the list.
            string Siemens = LanguageHelper.Translate("${PLC.Siemens}");
            string Mitsubishi = LanguageHelper.Translate("${PLC.Mitsubishi}");

            JToken Siemens1 = new JObject();
            Siemens1["Name"] = Siemens;
            Siemens1["Value"] = "Siemens";
            Siemens1["OrderNumber"] = 0;
            BrandList.Add(Siemens1);

            JToken Mitsubishi1 = new JObject();
            Mitsubishi1["Name"] = Mitsubishi;
            Mitsubishi1["Value"] = "Mitsubishi";
            Mitsubishi1["OrderNumber"] = 1;
            BrandList.Add(Mitsubishi1);
        }
    }
}

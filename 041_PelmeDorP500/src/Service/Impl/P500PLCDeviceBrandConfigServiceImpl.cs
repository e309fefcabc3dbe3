/*
 * Serves a fixed list of three P500 PLC brands, Siemens, Mitsubishi and Modbus, built once in the
 * constructor with translated display names for the first two. Readers get deep clones of the
 * entries, so callers can modify the results without changing the cached list. Each entry has
 * Name, Value and OrderNumber, and lookups match on Value.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// P500PLC设备品牌配置服务实现
    /// </summary>
    [AppService(Name = "P500PLCDeviceBrandConfigService", Type = typeof(IP500PLCDeviceBrandConfigService))]
    public class P500PLCDeviceBrandConfigServiceImpl : IP500PLCDeviceBrandConfigService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 设备品牌列表
        /// </summary>
        private List<JToken> BrandList;

        /// <summary>
        /// 构造函数
        /// </summary>
        public P500PLCDeviceBrandConfigServiceImpl()
        {
            // The list is built before any method can be called, so both readers can assume
            // BrandList is set.
            InitBrandList();
        }

        /// <summary>
        /// 获取P500PLC设备品牌列表
        /// </summary>
        /// <returns>P500PLC设备品牌列表</returns>
        public JArray GetBrandList()
        {
            log.Debug("获取设备品牌列表...");
            // A new array of clones is built on every call.
            JArray brandJArray = new JArray();
            foreach (JToken brand in BrandList)
            {
                JToken brandClone = brand.DeepClone();
                brandJArray.Add(brandClone);
            }
            log.Debug("获取完成");
            // Returns null instead of an empty array when the list holds no entries.
            if(brandJArray != null && brandJArray.Count > 0)
            {
                return brandJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据P500PLC设备品牌的值获取P500PLC设备品牌
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>P500PLC设备品牌</returns>
        public JToken GetBrandByValue(string param)
        {
            log.Debug("根据设备品牌的值获取设备品牌...");
            JToken brandJToken = null;
            // Scans in insertion order and stops at the first entry whose Value equals the
            // parameter exactly.
            foreach (JToken deviceType in BrandList)
            {
                string value = deviceType.Value<string>("Value");
                if (value == param)
                {
                    brandJToken = deviceType.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            // Null when nothing matches, including for a null parameter, since every entry has a
            // non-null Value.
            return brandJToken;
        }

        /// <summary>
        /// 初始化设备品牌列表
        /// </summary>
        private void InitBrandList()
        {
            BrandList = new List<JToken>();
            // Display names for Siemens and Mitsubishi come from translation keys, while the
            // Modbus name is the literal Modbus.
            string siemensName = LanguageHelper.Translate("${PLC.Siemens}");
            string mitsubishiName = LanguageHelper.Translate("${PLC.Mitsubishi}");
            JToken siemensJToken = new JObject();
            siemensJToken["Name"] = siemensName;
            // Value is the key other code compares against, such as the Brand checks in the
            // data-link and type configuration services.
            siemensJToken["Value"] = "Siemens";
            // OrderNumber counts up from 0 in the same order the entries are added.
            siemensJToken["OrderNumber"] = 0;
            BrandList.Add(siemensJToken);
            JToken mitsubishiJToken = new JObject();
            mitsubishiJToken["Name"] = mitsubishiName;
            mitsubishiJToken["Value"] = "Mitsubishi";
            mitsubishiJToken["OrderNumber"] = 1;
            BrandList.Add(mitsubishiJToken);
            JToken modbusJToken = new JObject();
            modbusJToken["Name"] = "Modbus";
            modbusJToken["Value"] = "Modbus";
            modbusJToken["OrderNumber"] = 2;
            BrandList.Add(modbusJToken);
        }
    }
}

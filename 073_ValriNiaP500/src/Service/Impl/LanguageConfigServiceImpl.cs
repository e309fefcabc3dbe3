/*
 * Builds a fixed two-entry language list at construction, with display names translated through
 * the language helper, and serves it as JSON. Each entry holds OrderNumber, Name and Value, where
 * Value is the string "0" or "1". Both readers hand out deep clones, so callers can change the
 * results without altering the stored list.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "LanguageConfigService", Type = typeof(ILanguageConfigService))]
    public class LanguageConfigServiceImpl : ILanguageConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled once by the constructor; this class never changes it afterwards.
        /// </summary>
        private List<JToken> LanguageList;

        public JArray GetLanguageList()
        {

            log.Debug("获取语言列表...");

            JArray data = new JArray();

            foreach (JToken lang in this.LanguageList)
            {
                JToken info = lang.DeepClone();
                data.Add(info);
            }

            log.Debug("获取完成");

            return data;
        }


        /// <summary>
        /// Compares each entry's Value as a string, so "0" matches the first entry but "00" matches
        /// nothing. The first match is cloned, and a miss returns null.
        /// </summary>
        public JToken GetLanguageByValue(string param)
        {
            log.Debug("根据值获取语言...");

            JToken data = null;

            foreach (JToken lang in this.LanguageList)
            {
                string value = lang.Value<string>("Value");
                if (value == param)
                {
                    data = lang.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return data;
        }


        public LanguageConfigServiceImpl()
        {
            InitLanguageList();
        }


        

        private void InitLanguageList()
        {
            log.Debug("初始化语言列表...");

            // Translation runs in the constructor, so the names reflect the language active when
            // this service is created. The helper must already be resolvable at that point.
            string cn = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Chinese}");
            string en = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.English}");

            this.LanguageList = new List<JToken>();

            JToken info0 = new JObject();
            info0["OrderNumber"] = 0;
            info0["Name"] = cn;
            info0["Value"] = "0";
            this.LanguageList.Add(info0);

            JToken info1 = new JObject();
            info1["OrderNumber"] = 1;
            info1["Name"] = en;
            info1["Value"] = "1";
            this.LanguageList.Add(info1);


            log.Debug("初始化完成");
        }

    }
}

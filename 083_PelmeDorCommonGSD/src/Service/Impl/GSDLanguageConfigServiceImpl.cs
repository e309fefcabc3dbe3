/*
 * Holds six supported languages in memory, each a JObject with a translated display Name and a
 * two-letter Value code: en, zh, de, es, it or fr. The constructor fills the list through the
 * LanguageHelper service fetched from TAppManager, so that service must already be available when
 * this class is created. The names are translated once at that point and stored as plain strings.
 * GetLanguageByValue scans the list in the order built and returns a deep clone of the first entry
 * whose code matches.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Service;
using System;
using TorvoLin;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDLanguageConfigService", Type = typeof(IGSDLanguageConfigService))]
    public class GSDLanguageConfigServiceImpl : IGSDLanguageConfigService
    {

        /// <summary>
        /// 获取日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 内存列表
        /// </summary>
        public List<JToken> LanguageList;

        /// <summary>
        /// 根据语言标识获取语言接口
        /// </summary>
        /// <param name="param">值</param>
        /// <returns>类型</returns>
        public JToken GetLanguageByValue(string param)
        {
            log.Debug("获取语言类型...");

            JToken result = null;
            // An empty or null list yields null without scanning.
            if (LanguageList != null && LanguageList.Count > 0)
            {
                foreach (JToken language in LanguageList)
                {
                    string val = language.Value<string>("Value");
                    // The match is exact and case-sensitive: "zh" finds Chinese, while "ZH" or
                    // null returns null.
                    if (param == val)
                    {
                        // The entry is cloned so the caller cannot change the shared list through
                        // it.
                        result = language.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }


        /// <summary>
        /// 构造
        /// </summary>
        public GSDLanguageConfigServiceImpl()
        {
            // The list is filled at construction, so lookups never see it half-built.
            InitLanguageList();
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitLanguageList()
        {
            LanguageList = new List<JToken>();

            // The helper is taken from the application container by name; if it cannot be
            // resolved, the Translate calls below cannot run.
            ILanguageHelper languageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");

            //英文
            JToken oEn = new JObject();
            // The ${...} key is resolved to display text by the helper, while Value keeps the
            // fixed code used for lookups.
            oEn["Name"] = languageHelper.Translate("${GSD.Language.en.Name}");
            oEn["Value"] = "en";
            LanguageList.Add(oEn);
            //中文
            JToken oZh = new JObject();
            oZh["Name"] = languageHelper.Translate("${GSD.Language.zh.Name}");
            oZh["Value"] = "zh";
            LanguageList.Add(oZh);
            //德语
            JToken oDe = new JObject();
            oDe["Name"] = languageHelper.Translate("${GSD.Language.de.Name}");
            oDe["Value"] = "de";
            LanguageList.Add(oDe);
            //西班牙语
            JToken oEs = new JObject();
            oEs["Name"] = languageHelper.Translate("${GSD.Language.es.Name}");
            oEs["Value"] = "es";
            LanguageList.Add(oEs);
            //意大利语
            JToken oIt = new JObject();
            oIt["Name"] = languageHelper.Translate("${GSD.Language.it.Name}");
            oIt["Value"] = "it";
            LanguageList.Add(oIt);
            //法语
            JToken oFr = new JObject();
            oFr["Name"] = languageHelper.Translate("${GSD.Language.fr.Name}");
            oFr["Value"] = "fr";
            // Six entries in all; the order here is the order GetLanguageByValue searches.
            LanguageList.Add(oFr);
        }

    }
}

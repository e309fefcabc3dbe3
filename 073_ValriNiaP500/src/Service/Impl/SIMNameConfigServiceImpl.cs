/*
 * Turns operator identifiers reported for a SIM card into translated display names. The
 * constructor builds a dictionary mapping six identifier strings to names fetched through the
 * language helper. Three operators each appear under two identifier spellings, and every spelling
 * has its own translation key. Lookups fall back to the identifier itself, so any non-null
 * identifier gets a string back.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "SIMNameConfigService", Type = typeof(ISIMNameConfigService))]
    public class SIMNameConfigServiceImpl : ISIMNameConfigService
    {

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 名称列表
        /// </summary>
        private Dictionary<string, string> NameList;

        /// <summary>
        /// 获取运营商名称
        /// </summary>
        /// <param name="param">指定的运营商ID</param>
        /// <returns>运营商名称</returns>
        public string GetName(string param)
        {
            string name = null;
            // Matching is exact and case-sensitive, so a key written in a different case is
            // returned unchanged. A null param makes ContainsKey throw ArgumentNullException.
            if (this.NameList.ContainsKey(param))
            {
                name = this.NameList[param];
            }
            else
            {
                // An unlisted identifier comes back exactly as given, so callers never receive
                // null for a non-null input.
                name = param;
            }
            return name;
        }

        public SIMNameConfigServiceImpl()
        {
            InitNameList();
        }

        private void InitNameList()
        {

            // All six names are translated once at construction, so a later language change is not
            // reflected until a new instance is created. The helper is fetched again on each of
            // these calls.
            string cmcc = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.CMCC}");//中国移动
            string chinaMobile = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.CHINA_MOBILE}");//中国移动
            string unicom = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.UNICOM}");//中国联通
            string cucc = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.CUCC}");//中国联通
            string chn_ct = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.CHN-CT}");//中国电信
            string chinaTelecom = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.SIM.CHINA_TELECOM}");//中国电信

            // Dictionary.Add throws on a duplicate key, so every identifier added here must be
            // distinct.
            this.NameList = new Dictionary<string, string>();
            this.NameList.Add("CMCC", cmcc);
            this.NameList.Add("CHINA MOBILE", chinaMobile);
            this.NameList.Add("UNICOM", unicom);
            this.NameList.Add("CUCC", cucc);
            this.NameList.Add("CHN-CT", chn_ct);
            this.NameList.Add("CHINA TELECOM", chinaTelecom);
        }

    }
}

/*
 * Supplies the PROFINET transmission rate choices as JSON objects with Name, Value and MAUType
 * fields. GetTransmissionRateList builds the list and translates the display name through the
 * injected LanguageHelper. GetTransmissionRateByValue calls it and returns a copy of the entry
 * whose Value matches. The list as built holds one entry, Automatic.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms.VisualStyles;
using PelmeDor.Common.Service;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET传输速率配置接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetTransmissionRateConfigService",
        Type = typeof(IProfiNetTransmissionRateConfigService)
    )]
    public class ProfiNetTransmissionRateConfigServiceImpl : IProfiNetTransmissionRateConfigService
    {
        // 日志引用
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Spring托管

        /// <summary>
        /// 语言转换辅助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion
        
        /// <summary>
        /// 获取PROFINET传输速率列表
        /// </summary>
        /// <param name="param">传入参数可为空</param>
        /// <returns>Json数组</returns>
        public JArray GetTransmissionRateList(string param)
        {
            log.Debug("获取PROFINET传输速率列表...");
            log.Warn("该接口暂未实现");
            // A new array is built on each call, so callers may modify it freely.
            JArray result = new JArray();
            // The display name comes from LanguageHelper.Translate with a ${...} resource key,
            // while Value stays the fixed string Automatic, so lookups by value do not depend on
            // the language.
            string name = LanguageHelper.Translate("${ProfiNet.TransmissionRate.Automatic.Name}");
            JToken token = new JObject();
            token["Name"] = name;
            token["Value"] = "Automatic";
            token["MAUType"] = "0";
            result.Add(token);
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 获取PROFINET传输速率
        /// </summary>
        /// <param name="param">传入参数为传输速率</param>
        /// <returns>Json对象</returns>
        public JToken GetTransmissionRateByValue(JToken param)
        {
            log.Debug("获取PROFINET传输速率...");
            JToken result = null;
            // TGSDId is passed on to GetTransmissionRateList, and Value is the rate to look for.
            string tgsdId = param.Value<string>("TGSDId");
            string value = param.Value<string>("Value");
            JArray jarray = GetTransmissionRateList(tgsdId);
            if (jarray != null && jarray.Count >= 1)
            {
                string value2;
                foreach (JToken token in jarray)
                {
                    value2 = token.Value<string>("Value");
                    // The first exact string match wins and is deep-cloned, so the returned token
                    // is detached from the list. If nothing matches, the result stays null.
                    if (value2 == value)
                    {
                        result = token.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }
    }
}

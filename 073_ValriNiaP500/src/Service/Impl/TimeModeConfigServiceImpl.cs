/*
 * Holds the two time synchronisation modes, automatic and local or manual, built in the
 * constructor with names translated by the language helper. Each entry has OrderNumber, Name and
 * Value, and Value is the string "0" or "1", matching the entry's order. Both readers return deep
 * clones, and the value lookup returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "TimeModeConfigService", Type = typeof(ITimeModeConfigService))]
    public class TimeModeConfigServiceImpl : ITimeModeConfigService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created once by the constructor and only read after that.
        /// </summary>
        private List<JToken> TimeModeList;

        public JArray GetTimeModeList()
        {
            log.Debug("获取所有的时间同步模式...");
            
            JArray data = new JArray();

            foreach (JToken mode in this.TimeModeList)
            {
                JToken info = mode.DeepClone();
                data.Add(info);
            }
            log.Debug("获取完成");

            return data;
        }


        public JToken GetTimeModeByValue(string param)
        {
            log.Debug("根据值获取时间同步模式...");

            JToken data = null;

            foreach (JToken mode in this.TimeModeList)
            {
                // The comparison is on the string Value, so "1" selects the local or manual mode,
                // while "01" or " 1" match nothing.
                string value = mode.Value<string>("Value");

                if (value == param)
                {
                    data = mode.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");
            return data;
        }


        public TimeModeConfigServiceImpl()
        {
            InitTimeModeList();
        }

        private void InitTimeModeList()
        {
            log.Debug("初始化时间同步类型列表...");

            // Translation happens once at construction, so the helper service must already be
            // available when this class is created. The names keep the language that was active at
            // that time.
            string automatic = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.TimeMode.AutomaticTimeSynchronizationMode}");
            string local = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.TimeMode.LocalOrManualSettingMode}");

            this.TimeModeList = new List<JToken>();

            JToken auto = new JObject();
            auto["OrderNumber"] = 0;
            auto["Name"] = automatic;
            // Value is stored as a string, not a number, so lookups must pass text.
            auto["Value"] = "0";
            this.TimeModeList.Add(auto);

            JToken lc = new JObject();
            lc["OrderNumber"] = 1;
            lc["Name"] = local;
            lc["Value"] = "1";
            this.TimeModeList.Add(lc);


            log.Debug("初始化完成");
        }

    }
}

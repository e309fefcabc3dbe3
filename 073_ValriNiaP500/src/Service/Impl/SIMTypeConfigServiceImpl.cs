/*
 * Labels a SIM network description as 4G when it contains LTE and as 3G otherwise; the class holds
 * no state.
 */
using System;
using System.Linq;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "SIMTypeConfigService", Type = typeof(ISIMTypeConfigService))]
    public class SIMTypeConfigServiceImpl : ISIMTypeConfigService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取SIM卡类型
        /// </summary>
        public string GetSIMType(string param)
        {

            string type = null;

            // Contains is ordinal and case-sensitive. "FDD LTE" gives 4G, while "lte", an empty
            // string or any other text gives 3G. param must not be null.
            if (param.Contains("LTE"))
            {
                type = "4G";
            }
            else
            {
                type = "3G";
            }

            return type;
        }

        public SIMTypeConfigServiceImpl()
        {
            
        }

        

    }
}

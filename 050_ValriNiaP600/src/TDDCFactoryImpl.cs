/*
 * Hands out the TDD container bean named TDDC from the application session. Its Name,
 * P600TDDCFactory, is the value that TDDFactoryImpl writes into a device's TDDCFactory field.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace ValriNia.P600
{
    /// <summary>
    /// TDDC工厂定制类
    /// </summary>
    [AppUI(Name = "TDDCFactory", Type = typeof(ITDDCFactory))]
    public class TDDCFactoryImpl : ITDDCFactory
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string Name { get { return "P600TDDCFactory"; } }

        /// <summary>
        /// 应用程序接口
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 生成器接口实现类
        /// </summary>
        public ITDDC GenerateTDDC(JToken param)
        {
            // The param is ignored and every call resolves the same bean name, so whether callers
            // share one container depends on the session.
            return this.AppSession.GetAppBean("TDDC").GetValue<ITDDC>();
        }

        public void Dispose()
        {
            AppSession = null;
        }
    }
}

/*
 * Registers a factory under TDDCFactory and P700TDDCFactory whose GenerateTDDC ignores its
 * argument and asks the injected AppSession for the bean named TDDC, the name P700TDDCImpl
 * registers under; Dispose drops the session, so it belongs after the last GenerateTDDC call.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P700
{
    /// <summary>
    /// P700设备列表工厂
    /// </summary>
    [AppConfig(Names = new string[]{ "TDDCFactory" , "P700TDDCFactory" }, Type = typeof(ITDDCFactory))]
    public class P700TDDCFactoryImpl : ITDDCFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        private string __Id = "P700TDDCFactory";
        public string Name
        {
            get
            {
                return __Id;
            }

            // Assignments are discarded; Name returns the field, which is null after Dispose.
            set
            {

            }
        }

        public ITDDC GenerateTDDC(JToken param)
        {
            return AppSession.GetAppBean("TDDC").GetValue<ITDDC>();
        }

        public void Dispose()
        {
            AppSession = null;
            __Id = null;
        }
    }
}

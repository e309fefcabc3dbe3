/*
 * Supplies ITDDC objects to the host by reading the TDDC bean from its injected application
 * session; the Name setter discards assigned values.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Custom.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using ValriNia.Common;
using NLog;

namespace ValriNia.P500
{
    [AppConfig( Names = new string[] { "TDDCFactory", "P500TDDCFactory" }, Type = typeof( ITDDCFactory ) )]
    public class P500TDDCFactoryImpl : ITDDCFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        #region implemented abstract members of ITDDCFactory
        public string Name {
            get {
                return __Id;
            }
            set {
            }
        }
        private string __Id = "P500TDDCFactory";
        // The result depends only on the session's TDDC bean, a name P500TDDCImpl declares.
        // AppSession must be injected first, and it is null after Dispose.
        public ITDDC GenerateTDDC(global::Newtonsoft.Json.Linq.JToken param)
        {
            return AppSession.GetAppBean("TDDC").GetValue<ITDDC>();
        }
        #endregion

        public void Dispose ()
        {
            AppSession = null;
            __Id = null;
        }
    }
}

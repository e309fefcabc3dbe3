/*
 * Pushes one scan type's interface array to three caches in turn: the virtual, the real and the
 * display interface caches. Each cache is fetched by name from the app session on every call.
 */
using System;

using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TSTC", Type = typeof(ITSTC))]
    public class TSTCImpl : ITSTC, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        public void UpdateTST(String scanType, JArray vtsiJArray)
        {
            // All three caches receive the same array, so each reads its own fields from the same
            // items. AppSession must still be set here, and Dispose nulls it.
            ITVSIC VSIC = this.AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
            VSIC.UpdateVSIList(scanType, vtsiJArray);

            ITRSIC RSIC = this.AppSession.GetAppBean("TRSIC").GetValue<ITRSIC>();
            RSIC.UpdateRSIList(scanType, vtsiJArray);

            ITDSIC DSIC = this.AppSession.GetAppBean("TDSIC").GetValue<ITDSIC>();
            DSIC.UpdateDSIList(scanType, vtsiJArray);
        }

        public void Dispose()
        {
            this.AppSession = null;
        }
    }
}

/*
 * Supplies the device list view for a scan. Generate takes the TDDataGridView bean from the
 * injected session and sets its ScanType and ScanInterface from the parameter. The class is
 * registered as the TDNLVFactory bean.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.Ex;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Exception;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Protocol.TUDP2019.GUI;

namespace ValriNia.Protocol.TUDP2019 {
    [AppConfig(Name = "TDNLVFactory", Type = typeof(ITDNLVFactory))]
    public class TDNLVFactoryImpl : ITDNLVFactory {

        #region InjectedBeans
        [AppResource]
        public IAppSession AppSession;
        #endregion

        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region DeviceListView
        private string __ScanType = "Network";
        /// <summary>
        /// Always reports "Network"; assignments are ignored.
        /// </summary>
        public string ScanType {
            get {
                return __ScanType;
            }
            set { }
        }
        #endregion

        #region Generate

        public ITDNLV Generate(JToken param) {
            string scanType = param.Value<string>("ScanType");

            string scanInterface = param.Value<string>("ScanInterface");

            // The view comes from the session bean named TDDataGridView; its ScanType is copied
            // from the parameter, not from this factory's own ScanType.
            var buf = AppSession.GetAppBean("TDDataGridView").GetValue<TDDataGridView>();
            buf.ScanType = scanType;
            buf.ScanInterface = scanInterface;
            return buf;
        }

        #endregion



        #region Disposable
        /// <summary>
        /// Only drops the session reference; the session itself is not disposed.
        /// </summary>
        public void Dispose() {
            if (AppSession != null) {
                AppSession = null;
            }
        }
        #endregion
    }
}

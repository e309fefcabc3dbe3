/*
 * Asks the remote side to synchronize time over the selected network card. Startup sends the card
 * id to /Remoter/NTP/Startup, but only when the parameter's ScanType equals this class's
 * "Network", and logs the outcome.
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

namespace ValriNia.Protocol.TUDP2019 {
    [AppConfig(Name = "TNTP", Type = typeof(ITNTP))]
    public class TNTPImpl : ITNTP {
        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region InjectedBeans
        [AppResource]
        public IEventServerClient ServerClient;
		#endregion

        #region ScanType
        private string __ScanType = "Network";
        public string ScanType {
            get {
                return __ScanType;
            }
            set { }
        }
        #endregion

        #region Startup

        public void Startup(JToken param) {
            string scanType = param.Value<string>("ScanType");

            string scanInterface = param.Value<string>("ScanInterface");

            // Any other or missing ScanType sends nothing; for example, a parameter without
            // ScanType returns without making a request.
            if (scanType == __ScanType) {
                log.Debug("调用远程任务模块同步时间");

                // Only the card id is sent, not the whole parameter.
                string cardId = scanInterface;

                ServerClient.CreateRequest("/Remoter/NTP/Startup", cardId)
                      .Success((object _) => {
                          log.Debug("远程任务模块成功同步时间");
                      })
                      .Error((Exception ex) => {
                          log.Error(ex, "远程任务模块未能成功同步时间");
                      })
                      .Request();
            }
        }
        #endregion

        #region Disposable
        /// <summary>
        /// Drops the client reference without disposing the client.
        /// </summary>
        public void Dispose() {
            if (ServerClient != null) {
                ServerClient = null;
            }
        }
        #endregion
    }
}

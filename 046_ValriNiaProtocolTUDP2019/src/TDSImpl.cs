/*
 * Starts and stops a device scan by sending requests through the injected event server client.
 * Startup forwards its parameter to /Remote/DeviceScan/Startup. Shutdown sends
 * /Remote/DeviceScan/Shutdown with no body. Outcomes are only logged: neither method returns a
 * result, and a failed request shows up only in the error log.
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
    [AppConfig(Name = "TDS")]
    public class TDSImpl : ITDS {

        #region InjectedBeans
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region DeviceScan
        private string __ScanType = "Network";
        /// <summary>
        /// Fixed at "Network"; there is no setter.
        /// </summary>
        public string ScanType {
            get {
                return __ScanType;
            }
        }
        #endregion

        #region Startup
        public void Startup(JToken param) {
            log.Debug("调用远程任务模块扫描设备");
            ServerClient.CreateRequest("/Remote/DeviceScan/Startup", param)
                  .Success((object _) => {
                      log.Debug("远程任务模块成功扫描设备");
                  })
                  .Error((Exception ex) => {
                      log.Error(ex, "远程任务模块未能成功扫描设备");
                  })
                  .Request();
        }

        #endregion

        #region Shutdown
        public void Shutdown(JToken param) {
            log.Debug("调用远程任务模块停止扫描设备");
            // The parameter passed to Shutdown is not forwarded; the request body is null.
            ServerClient.CreateRequest("/Remote/DeviceScan/Shutdown", null)
                  .Success((object _) => {
                      log.Debug("远程任务模块成功停止扫描设备");
                  })
                  .Error((Exception ex) => {
                      log.Error(ex, "远程任务模块未能成功停止扫描设备");
                  })
                  .Request();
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

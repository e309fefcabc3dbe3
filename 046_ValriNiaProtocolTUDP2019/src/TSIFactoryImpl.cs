/*
 * Lists the network cards that can be scanned and builds the scan target chosen from that list.
 * GetTSIList requests the card list from /TATK/NetworkCard/GetCardList and maps each card to a
 * Name/Value/OrderNumber entry. GetTSIByValue turns a chosen Value back into a
 * ScanType/ScanInterface object, the shape that ScanDeviceRemoterImpl.Scan and
 * TDNLVFactoryImpl.Generate read.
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
    [AppConfig(Name = "TSIFactory")]
    public class TSIFactoryImpl : ITSIFactory {
        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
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

		#region InjectedBeans
		[AppResource]
        public IEventServerClient ServerClient;
		#endregion

		#region GetTSIList
		public JArray GetTSIList(JToken param) {
            log.Debug("获取网卡列表...");
            JArray buf = null;

            log.Debug("调用公共模块获取网卡列表");

            JArray cardJArray = null;
            // The Success callback stores the list in a local variable; the check below sees the
            // list only if the callback has run by the time Request returns, otherwise buf stays
            // null.
            ServerClient.CreateRequest("/TATK/NetworkCard/GetCardList", null)
                  .Success((object cardListObject) => {
                      log.Debug("公共模块成功获取网卡列表");
                      cardJArray = cardListObject as JArray;
                  })
                  .Error((Exception ex) => {
                      // A failure is logged at debug level only and leaves cardJArray null, so the
                      // method returns null.
                      log.Debug("公共模块未能成功获取网卡列表");
                  })
                  .Request();

            if (cardJArray != null && cardJArray.Count > 0) {
                buf = new JArray();
                // OrderNumber follows the order of the card list, starting at 0; for example, two
                // cards get 0 and 1, and each Value is the card's NetworkCardId.
                int orderNumber = 0;
                foreach (JToken cardJToken in cardJArray) {
                    string cardName = cardJToken.Value<string>("Name");
                    string cardId = cardJToken.Value<string>("NetworkCardId");
                    JToken networkCardJToken = new JObject();
                    networkCardJToken["Name"] = cardName;
                    networkCardJToken["Value"] = cardId;
                    networkCardJToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                    buf.Add(networkCardJToken);
                }
            }

            log.Debug("获取完成");
            return buf;
        }
        #endregion

        #region GetTSIByValue
        public JToken GetTSIByValue(JToken param) {
            // The parameter is not checked; ScanInterface passes through unchanged, or as null if
            // absent, and ScanType is always "Network".
            string cardValue = param.Value<string>("ScanInterface");
            JToken outputJToken = new JObject();

            outputJToken["ScanType"] = __ScanType;
            outputJToken["ScanInterface"] = cardValue;

            return outputJToken;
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

/*
 * Builds the list of network cards a scan can use by asking the TDCP module for its card list and
 * reshaping each entry. GetTSIList returns one object per card, tagged with this class's scan type
 * and protocol and numbered in the order received. It returns null when no cards came back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600
{
    /// <summary>
    /// 网卡工厂实现类。
    /// </summary>
    [AppUI(Name = "TSIFactory", Type = typeof(ITSIFactory))]
    public class TSIFactoryImpl : ITSIFactory
    {
        #region 变量

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 操作

        /// <summary>
        /// 扫描类型。
        /// </summary>
        public string ScanType
        {
            get { return "Network"; }
        }

        /// <summary>
        /// 扫描协议。
        /// </summary>
        public string ScanProtocol
        {
            get { return "TDCP2024"; }
        }

        /// <summary>
        /// 获取网卡列表。
        /// </summary>
        /// <param name="param">传入参数。</param>
        public JArray GetTSIList(JToken param)
        {
            log.Debug("获取网卡列表...");

            JArray tsiListJArray = null;

            log.Debug("调用TDCP模块获取网卡列表");

            JArray cardJArray = null;

            // cardJArray is read right after Request() returns, so the list is built only if the
            // Success callback has already run by then. A failed request, or a result that is not
            // a JArray, leaves it null.
            ServerClient.CreateRequest("/TDCP/NetworkCard/GetCardList", null).Success(delegate (object cardListObject)
            {
                log.Debug("TDCP模块成功获取网卡列表");

                cardJArray = cardListObject as JArray;

            }).Error(delegate (Exception ex)
            {
                log.Debug("TDCP模块未能成功获取网卡列表");

            }).Request();


            if (cardJArray != null && cardJArray.Count > 0)
            {
                tsiListJArray = new JArray();

                int orderNumber = 0;
                foreach (JToken cardJToken in cardJArray)
                {
                    string cardName = cardJToken.Value<string>("Name");
                    string cardId = cardJToken.Value<string>("NetworkCardId");

                    //以Key-Value的形式封装到JSON对象。
                    JToken cardInfoJToken = new JObject();
                    cardInfoJToken["Name"] = cardName;
                    // Value and NetworkCardId both hold the card id. OrderNumber counts from 0 in
                    // array order, so three cards get 0, 1 and 2.
                    cardInfoJToken["Value"] = cardId;
                    cardInfoJToken["ScanType"] = ScanType;
                    cardInfoJToken["ScanProtocol"] = ScanProtocol;
                    cardInfoJToken["NetworkCardId"] = cardId;
                    cardInfoJToken["OrderNumber"] = orderNumber;
                    orderNumber++;

                    tsiListJArray.Add(cardInfoJToken);
                }
            }

            log.Debug("获取完成");

            // Returns null rather than an empty array when the request failed or returned no
            // cards.
            return tsiListJArray;
        }

        /// <summary>
        /// 销毁资源。
        /// </summary>
        public void Dispose()
        {
            ServerClient = null;
        }
        #endregion
    }
}

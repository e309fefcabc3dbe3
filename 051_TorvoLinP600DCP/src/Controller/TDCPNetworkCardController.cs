/*
 * Serves the network card list under /TDCP/NetworkCard: the GetCardList endpoint returns the
 * JArray built by the injected network card service unchanged, which may be null when no card
 * matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.P600.DCP.Service;

namespace TorvoLin.P600.DCP.Controller
{
    /// <summary>
    /// DCP
    /// </summary> 
    [AppController(Name = "/TDCP/NetworkCard")]
    public class TDCPNetworkCardController
    {
        #region 属性

        /// <summary>
        /// 网卡服务
        /// </summary>
        [AppResource("TDCPNetworkCardService")]
        public ITDCPNetworkCardService NetworkCardService;

        #endregion


        #region 接口
        
        /// <summary>
        /// 获得卡列表
        /// </summary>
        [AppUri("GetCardList")]
        public JArray GetCardList()
        {
            return NetworkCardService.GetCardList();
        }

        #endregion
    }
}

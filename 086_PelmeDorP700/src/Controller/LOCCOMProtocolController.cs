/*
 * Exposes /LOCCOMProtocol routes for serial communication protocols, each forwarding to the
 * injected LOCCOMProtocolService. One route adds a protocol without returning an identifier. The
 * other returns a protocol list for a query string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// LOC串口通讯协议
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/LOCCOMProtocol")]
    public class LOCCOMProtocolController
    {
        // LOC串口通讯协议服务
        [AppResource("LOCCOMProtocolService")]
        public ILOCCOMProtocolService ProtocolService;

        /// <summary>
        /// 添加LOC串口通讯协议
        /// </summary>
        /// <param name="param">LOC串口通讯协议</param>
        [AppUri("AddProtocol")]
        public void AddProtocol([AppParameter]JToken param)
        {
            ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// 获取LOC串口通讯协议列表
        /// </summary>
        /// <param name="param">查询条件</param>
        /// <returns>LOC串口通讯协议列表</returns>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter]string param)
        {
            // The query string goes to the service unparsed.
            return ProtocolService.GetProtocolList(param);
        }

    }
}

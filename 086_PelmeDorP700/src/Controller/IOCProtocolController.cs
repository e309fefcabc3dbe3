/*
 * Exposes /IOCProtocol routes that forward to the injected IOCProtocolService. AddProtocol stores
 * a protocol object and returns nothing. GetProtocolByParentId takes the owning record's
 * identifier and returns the protocol attached to it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// IOC通讯协议
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/IOCProtocol")]
    public class IOCProtocolController
    {
        // IOC通讯协议服务
        [AppResource("IOCProtocolService")]
        public IIOCProtocolService ProtocolService;

        /// <summary>
        /// 添加IOC通讯协议
        /// </summary>
        /// <param name="param">IOC通讯协议</param>
        [AppUri("AddProtocol")]
        public void AddProtocol([AppParameter]JToken param)
        {
            // No identifier is returned, so callers cannot learn the new record's Id from this
            // route.
            ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// 按上级标识获取IOC通讯协议
        /// </summary>
        /// <param name="param">上级标识</param>
        /// <returns>IOC通讯协议</returns>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter]string param)
        {
            return ProtocolService.GetProtocolByParentId(param);
        }

    }
}

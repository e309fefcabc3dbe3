using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 从站COM协议服务控制类 
    /// </summary>
    [AppControllerAttribute("/SlaveCOMProtocol")]
    public class SlaveCOMProtocolController
    {
        /// <summary>
        /// 从站COM协议服务接口
        /// </summary>
        [AppResource("SlaveCOMProtocolService")]
        public ISlaveCOMProtocolService ProtocolService;

        /// <summary>
        /// 添加COM协议
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>协议 ID</returns>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter] JToken param)
        {
            // Returns the new protocol id from the service.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// 修改通信超时时间ms
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateTimeout")]
        public void UpdateTimeout([AppParameter] JToken param)
        {
            // The timeout is in milliseconds; range checks, if any, sit in the service.
            ProtocolService.UpdateTimeout(param);
        }

        /// <summary>
        /// 获取协议列表
        /// </summary>
        /// <param name="param">参数：CPU ID</param>
        /// <returns>协议Json列表 [{....}]</returns>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter] string param)
        {
            // Lists every slave COM protocol under the given CPU id.
            return ProtocolService.GetProtocolList(param);
        }
    }
}

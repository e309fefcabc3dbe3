/*
 * Serves COM port parity options under "/Config/COM", a route prefix it shares with the baud rate,
 * data bit and stop bit controllers. Each request is forwarded to the service bound to
 * CheckBitService, and its JSON comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 通讯类型(COM Communication)-校验位
    /// </summary>
    [AppController("/Config/COM")]
    public class COMCheckBitConfigController
    {
        /// <summary>
        /// 枢纽CPU的COM口的校验位相关的服务
        /// </summary>
        [AppResource("COMCheckBitConfigService")]
        public ICOMCheckBitConfigService CheckBitService;

        /// <summary>
        /// 获取通信的校验位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"None", "Value":"NONE"}]</returns>
        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            // The parity list is returned exactly as the service supplies it.
            return this.CheckBitService.GetCheckBitList();
        }

        /// <summary>
        /// 查询枢纽CPU的COM口当前的校验位
        /// </summary>
        /// <param name="param">请求参数：校验位</param>
        /// <returns>响应内容{"Name":"None", "Value":"NONE"}</returns>
        [AppUri("GetCheckBitByName")]
        public JToken GetCheckBitByName([AppParameter] String param)
        {
            // The name is passed on without a null or empty check; the service decides the result
            // for an unknown name.
            return this.CheckBitService.GetCheckBitByName(param);
        }
    }
}

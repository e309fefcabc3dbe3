/*
 * Serves COM port baud rate options under "/Config/COM", a route prefix it shares with the parity,
 * data bit and stop bit controllers. Both endpoints pass straight through to the service bound to
 * BaudRateService and return its JSON unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 通讯类型(COM Communication)-波特率
    /// </summary>
    [AppController("/Config/COM")]
    public class COMBaudRateConfigController
    {
        /// <summary>
        /// 枢纽CPU的COM口的波特率相关的服务
        /// </summary>
        [AppResource("COMBaudRateConfigService")]
        public ICOMBaudRateConfigService BaudRateService;

        /// <summary>
        /// 获取通信的波特率选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"9600", "Value":"9600"}]</returns>
        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            // The list comes directly from the service, with no filtering or copying.
            return this.BaudRateService.GetBaudRateList();
        }

        /// <summary>
        /// 查询枢纽CPU的COM口当前的波特率
        /// </summary>
        /// <param name="param">请求参数：波特率</param>
        /// <returns>响应内容{"Name":"9600", "Value":"9600"}</returns>
        [AppUri("GetBaudRateByName")]
        public JToken GetBaudRateByName([AppParameter] String param)
        {
            // The caller's string is forwarded as is. Matching rules and the not-found result
            // belong to the service.
            return this.BaudRateService.GetBaudRateByName(param);
        }
    }
}

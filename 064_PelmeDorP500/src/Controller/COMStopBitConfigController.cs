/*
 * Serves COM port stop bit options under "/Config/COM", a route prefix it shares with the baud
 * rate, parity and data bit controllers. Each request is passed to the service bound to
 * StopBitService, and its JSON comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 通讯类型(COM Communication)-停止位
    /// </summary>
    [AppController("/Config/COM")]
    public class COMStopBitConfigController
    {
        /// <summary>
        /// 枢纽CPU的COM口的停止位相关的服务
        /// </summary>
        [AppResource("COMStopBitConfigService")]
        public ICOMStopBitConfigService StopBitService;

        /// <summary>
        /// 获取通信的停止位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"1", "Value":"BIT1"}]</returns>
        [AppUri("GetStopBitList")]
        public JArray GetStopBitList()
        {
            // The stop bit list is returned as the service provides it.
            return this.StopBitService.GetStopBitList();
        }

        /// <summary>
        /// 查询枢纽CPU的COM口当前的停止位
        /// </summary>
        /// <param name="param">请求参数：停止位</param>
        /// <returns>响应内容{"Name":"1", "Value":"BIT1"}</returns>
        [AppUri("GetStopBitByName")]
        public JToken GetStopBitByName([AppParameter] String param)
        {
            // The name goes through without checks, and the service decides what an unknown name
            // returns.
            return this.StopBitService.GetStopBitByName(param);
        }
    }
}

/*
 * Serves COM port data bit options under "/Config/COM", a route prefix it shares with the baud
 * rate, parity and stop bit controllers. Each request goes straight to the service bound to
 * DataBitService, and its JSON comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 通讯类型(COM Communication)-数据位
    /// </summary>
    [AppController("/Config/COM")]
    public class COMDataBitConfigController
    {
        /// <summary>
        /// 枢纽CPU的COM口的数据位相关的服务
        /// </summary>
        [AppResource("COMDataBitConfigService")]
        public ICOMDataBitConfigService DataBitService;

        /// <summary>
        /// 获取通信的数据位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"8", "Value":"BIT8"}]</returns>
        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            // The data bit list is returned as the service gives it.
            return this.DataBitService.GetDataBitList();
        }

        /// <summary>
        /// 查询枢纽CPU的COM口当前的数据位
        /// </summary>
        /// <param name="param">请求参数：数据位</param>
        /// <returns>响应内容{"Name":"8", "Value":"BIT8"}</returns>
        [AppUri("GetDataBitByName")]
        public JToken GetDataBitByName([AppParameter] String param)
        {
            // The name is forwarded with no checks, so lookup rules and the not-found result come
            // from the service.
            return this.DataBitService.GetDataBitByName(param);
        }
    }
}

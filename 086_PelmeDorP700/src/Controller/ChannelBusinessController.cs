/*
 * Exposes the route /Business/Channel/UpdateChannelList. It hands a JSON array of channel entries
 * unchanged to the injected ChannelBusinessService and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展通道比例系数
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/Business/Channel")]
    public class ChannelBusinessController
    {
        // 扩展通道比例系数服务
        [AppResource("ChannelBusinessService")]
        public IChannelBusinessService ChannelService;

        /// <summary>
        /// 修改智能IOC模块通道列表
        /// </summary>
        /// <param name="param">扩展通道比例系数</param>
        [AppUri("UpdateChannelList")]
        public void UpdateChannelList([AppParameter]JArray param)
        {
            // Exceptions from the service are not caught here.
            ChannelService.UpdateChannelList(param);
        }

    }
}

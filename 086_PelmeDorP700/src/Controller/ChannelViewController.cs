/*
 * Exposes /ChannelView/GetChannelList, the route ChannelBuilderImpl calls with a module
 * identifier. The parameter goes unchanged to the injected ChannelViewService, and its array comes
 * back as the channel list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展通道视图
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelView")]
    public class ChannelViewController
    {
        // 扩展通道视图服务
        [AppResource("ChannelViewService")]
        public IChannelViewService ChannelService;

        /// <summary>
        /// 获取扩展通道列表
        /// </summary>
        /// <param name="param">扩展模块标识</param>
        /// <returns>扩展通道列表</returns>
        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter]string param)
        {
            return ChannelService.GetChannelList(param);
        }

    }
}

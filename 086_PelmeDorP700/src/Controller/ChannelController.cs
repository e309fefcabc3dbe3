/*
 * Maps four routes under /Channel (AddChannel, UpdateChannel, GetChannel, GetChannelList) onto the
 * injected ChannelService. Each request parameter is passed straight through and each service
 * result is returned unchanged. No validation, logging or exception handling happens here, so all
 * behaviour, including null handling, comes from the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展通道
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/Channel")]
    public class ChannelController
    {
        // 扩展通道服务
        [AppResource("ChannelService")]
        public IChannelService ChannelService;

        /// <summary>
        /// 添加扩展通道
        /// </summary>
        /// <param name="param">扩展通道</param>
        /// <returns>扩展通道标识</returns>
        [AppUri("AddChannel")]
        public string AddChannel([AppParameter]JToken param)
        {
            // The returned string is the new channel's identifier as produced by the service.
            return ChannelService.AddChannel(param);
        }

        /// <summary>
        /// 修改扩展通道
        /// </summary>
        /// <param name="param">扩展通道</param>
        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter]JToken param)
        {
            ChannelService.UpdateChannel(param);
        }

        /// <summary>
        /// 获取扩展通道信息
        /// </summary>
        /// <param name="param">扩展通道标识</param>
        /// <returns>扩展通道</returns>
        [AppUri("GetChannel")]
        public JToken GetChannel([AppParameter]string param)
        {
            // The parameter is a plain channel identifier string, not a JSON object.
            return ChannelService.GetChannel(param);
        }

        /// <summary>
        /// 获取扩展通道信息列表
        /// </summary>
        /// <param name="param">扩展通道查询条件</param>
        /// <returns>扩展通道列表</returns>
        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter]string param)
        {
            return ChannelService.GetChannelList(param);
        }

    }
}

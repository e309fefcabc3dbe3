/*
 * Exposes two read routes under /ChannelType that hand a JSON filter object to the injected
 * ChannelTypeConfigService. One route lists the channel types for a module model, and the other
 * looks up a single channel type by model, type or cost key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 通道类型配置数据表
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelType")]
    public class ChannelTypeConfigController
    {
        //查询某机型的配置通道列表！
        //状态下，某机型的可配置通道列表是固定的。

        /// <summary>
        /// 通道类型列表服务
        /// </summary>
        [AppResource("ChannelTypeConfigService")]
        public IChannelTypeConfigService ChannelTypeService;

        /// <summary>
        /// 获取通道类型列表
        /// </summary>
        /// <param name="param">{"ModuleModel":"类型字符串"}，没有传入“机型”参数时，默认返回第一个类型</param>
        /// <returns>通道类型列表</returns>
        [AppUri("GetChannelTypeList")]
        public JArray GetChanneTypeList([AppParameter]JToken param)
        {
            // The route is named GetChannelTypeList while the method and service call are spelled
            // GetChanneTypeList. Clients use the name in the attribute.
            return ChannelTypeService.GetChanneTypeList(param);
        }

        /// <summary>
        /// 获取通道类型
        /// </summary>
        /// <param name="param">{"ModuleModel":"机型","ChannelType":"通道类型","ChannelTypeCost":"非交叉类型-通道/双向类型-测量"}，只传入一种类型即可。</param>
        /// <returns>通道类型</returns>
        [AppUri("GetChannelType")]
        public JToken GetChannelType([AppParameter]JToken param)
        {
            return ChannelTypeService.GetChannelType(param);
        }

    }
}

/*
 * Exposes the route /ChannelGroupView/GetGroupList, which ChannelGroupBuilderImpl requests. The C#
 * method is named GetModuleList, but the route name comes from the AppUri attribute, so renaming
 * the method does not change the route.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展模块视图
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelGroupView")]
    public class ChannelGroupViewController
    {
        // 扩展模块视图服务
        [AppResource("ChannelGroupViewService")]
        public IChannelGroupViewService ModuleService;

        /// <summary>
        /// 获取扩展模块列表
        /// </summary>
        /// <param name="param">扩展模块查询条件</param>
        /// <returns>扩展模块列表</returns>
        [AppUri("GetGroupList")]
        public JArray GetModuleList([AppParameter]string param)
        {
            return ModuleService.GetModuleList(param);
        }

    }
}

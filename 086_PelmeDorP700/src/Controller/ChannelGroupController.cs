/*
 * Exposes create, update, delete and read routes for extension modules under /ChannelGroup. Each
 * parameter goes unchanged to the injected ChannelGroupService. The paths match the
 * /ChannelGroup/AddGroup, UpdateGroup and DeleteGroup requests sent by
 * ChannelGroupBusinessServiceImpl, so changing a route name here changes what those requests
 * reach.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展模块
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelGroup")]
    public class ChannelGroupController
    {
        // 扩展模块服务
        [AppResource("ChannelGroupService")]
        public IChannelGroupService GroupService;

        /// <summary>
        /// 添加扩展模块
        /// </summary>
        /// <param name="param">扩展模块</param>
        /// <returns>扩展模块标识</returns>
        [AppUri("AddGroup")]
        public string AddGroup([AppParameter]JToken param)
        {
            // ChannelGroupBusinessServiceImpl treats a null or empty string returned through this
            // route as a failed insert and throws.
            return GroupService.AddGroup(param);
        }

        /// <summary>
        /// 修改扩展模块
        /// </summary>
        /// <param name="param">扩展模块</param>
        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter]JToken param)
        {
            GroupService.UpdateGroup(param);
        }

        /// <summary>
        /// 删除扩展模块
        /// </summary>
        /// <param name="param">扩展模块标识</param>
        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter]string param)
        {
            GroupService.DeleteGroup(param);
        }

        /// <summary>
        /// 获取扩展模块信息
        /// </summary>
        /// <param name="param">扩展模块标识</param>
        /// <returns>扩展模块</returns>
        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter]string param)
        {
            return GroupService.GetGroup(param);
        }

        /// <summary>
        /// 获取扩展模块信息列表
        /// </summary>
        /// <param name="param">扩展模块查询条件</param>
        /// <returns>扩展模块列表</returns>
        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            // The query string is passed through as is, without parsing.
            return GroupService.GetGroupList(param);
        }

    }
}

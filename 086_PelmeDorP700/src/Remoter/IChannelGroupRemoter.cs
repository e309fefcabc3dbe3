/*
 * Declares one void call that takes module groups with their child nodes as JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IChannelGroupRemoter
    {
        /// <summary>
        /// 通知前端添加模块组
        /// </summary>
        /// <param name="param">模块组列表及其子节点</param>
        void AddModuleList(JToken param);
    }
}

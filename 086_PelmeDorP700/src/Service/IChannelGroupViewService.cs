/*
 * Declares one call that returns modules as a JSON array keyed by a parent ID string.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IChannelGroupViewService
    {
        /// <summary>
        /// 从数据库获取模块组表节点将其构造成IOC的模块列表
        /// </summary>
        /// <param name="param">父节点ID</param>
        /// <returns>IOC的模块列表</returns>
        JArray GetModuleList(string param);
    }
}

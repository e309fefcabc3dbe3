/*
 * Declares adapting module JSON, where an array of modules maps to an array and a single module
 * token maps to a token.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Remoter
{
    public interface IChannelGroupAdapter
    {
        /// <summary>
        /// 获取模块组列表
        /// </summary>
        /// <param name="param">模块列表</param>
        /// <returns>模块视图列表</returns>
        JArray GetModuleList(JArray param);
        JToken GetModule(JToken param);
    }
}

/*
 * Declares one lookup that returns channels as a JSON array for a module group ID string.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IChannelViewService
    {
        /// <summary>
        /// 根据模块组ID，获取通道列表
        /// </summary>
        /// <param name="param">模块ID</param>
        /// <returns>通道列表</returns>
        JArray GetChannelList(string param);
    }
}

/*
 * Declares one lookup that returns positions as a JSON array for a module ID string.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IChannelGroupPositionService
    {
        /// <summary>
        /// 从硬件获取位置列表
        /// </summary>
        /// <param name="param">模块ID</param>
        /// <returns>位置列表</returns>
        JArray GetPositionList(string param);
    }
}

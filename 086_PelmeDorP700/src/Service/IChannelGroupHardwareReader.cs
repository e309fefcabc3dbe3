/*
 * Declares reading module groups, either all of them as a JSON array or one by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    public interface IChannelGroupHardwareReader
    {
        /// <summary>
        /// 获取IOC模块组列表
        /// </summary>
        JArray GetGroupList();

        JToken GetGroupByName(string param);
    }
}

/*
 * Channel record service. Unlike the pack service it has a separate name update; like it, add
 * returns a string and lookups take a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPChannelService
    {
         //添加DP扩展模块通道
        string AddChannel(JToken param);
        
        //更新DP扩展模块通道
        void UpdateChannel(JToken param);

        //更新DP扩展模块通道名称
        void UpdateName(JToken param);

        //删除DP扩展模块通道
        void DeleteChannel(string param);

        //获取DP扩展模块通道
        JToken GetChannel(string param);

        //获取DP扩展模块通道列表
        JArray GetChannelList(string param);

    }
}

/*
 * DataLink channel contract with add, delete and flush pairs. Each list variant takes a parameter
 * token and an array, the single add returns a string, and the list delete takes a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPChannelService
    {
        //添加扩展模块通道列表
        void AddChannelList(JToken addChannelListParam,JArray channelJArray);

        //添加扩展模块通道
        string AddChannel(JToken addChannelParam,JToken channelJToken);
        
        //删除扩展模块通道列表
        void DeleteChannelList(string param);

        //删除扩展模块通道
        void DeleteChannel(JToken param);
        
        //刷新扩展模块通道列表
        void FlushChannelList(JToken flushChannelListParam,JArray channelJArray);
        
        //刷新扩展模块通道
        void FlushChannel(JToken flushChannelParam, JToken channelJToken);

    }
}

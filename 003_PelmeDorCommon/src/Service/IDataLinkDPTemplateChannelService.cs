/*
 * Template DataLink channel contract: the add and delete pairs of IDataLinkDPChannelService,
 * without its flush methods.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPTemplateChannelService
    {
        //添加扩展模块通道列表
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);

        //添加扩展模块通道
        string AddChannel(JToken addChannelParam, JToken channelJToken);

        //删除扩展模块通道列表
        void DeleteChannelList(string param);

        //删除扩展模块通道
        void DeleteChannel(JToken param);
    }
}

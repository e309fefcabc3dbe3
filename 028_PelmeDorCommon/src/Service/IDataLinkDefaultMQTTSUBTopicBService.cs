/*
 * Contract that removes a list of subscribe topics chosen by a single string parameter rather than
 * an array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTSUBTopicBService接口定义了删除默认MQTT订阅主题列表的服务契约，包括：
     * 1. DeleteTopicList(string param) - 删除订阅主题列表
     */
    public interface IDataLinkDefaultMQTTSUBTopicBService
    {
        void DeleteTopicList(string param);
    }
}

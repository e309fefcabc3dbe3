/*
 * Service contract that deletes a default MQTT entry described by a JToken, with no value returned
 * to the caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTEService接口定义了删除默认MQTT的服务契约，包括：
     * 1. DeleteMQTT(JToken param) - 删除MQTT，没有返回结果
     */
    public interface IDataLinkDefaultMQTTEService
    {
        void DeleteMQTT(JToken param);
    }
}

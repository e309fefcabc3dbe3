/*
 * Contract that updates one default MQTT variable from a JToken, returning no value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * ITransportDefaultMQTTVariableAService接口定义了修改默认MQTT变量的服务契约，包括：
     * 1. UpdateVariable(JToken param) - 修改变量
     */
    public interface ITransportDefaultMQTTVariableAService
    {
        void UpdateVariable(JToken param);
    }
}

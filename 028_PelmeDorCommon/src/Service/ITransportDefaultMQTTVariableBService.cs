/*
 * Contract that updates a single default MQTT variable from a JToken, with no return.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * ITransportDefaultMQTTVariableBService接口定义了修改单个默认MQTT变量的服务契约，包括：
     * 1. UpdateVariable(JToken param) - 修改变量，没有返回结果
     */
    public interface ITransportDefaultMQTTVariableBService
    {
        void UpdateVariable(JToken param);
    }
}

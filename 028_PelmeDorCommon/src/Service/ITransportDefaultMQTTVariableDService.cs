/*
 * Contract for updating default MQTT variables, either singly from a JToken or in bulk from a
 * JArray, with no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * ITransportDefaultMQTTVariableDService接口定义了修改默认MQTT变量的服务契约，包括：
     * 1. UpdateVariable(JToken param) - 修改单个变量
     * 2. UpdateVariableList(JArray param) - 批量修改变量
     */
    public interface ITransportDefaultMQTTVariableDService
    {
        void UpdateVariable(JToken param);
        void UpdateVariableList(JArray param);
    }
}

/*
 * Contract that updates several default MQTT variables passed as a JArray, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * ITransportDefaultMQTTVariableCService接口定义了批量修改默认MQTT变量的服务契约，包括：
     * 1. UpdateVariableList(JArray param) - 批量修改变量，没有返回结果
     */
    public interface ITransportDefaultMQTTVariableCService
    {
        void UpdateVariableList(JArray param);
    }
}

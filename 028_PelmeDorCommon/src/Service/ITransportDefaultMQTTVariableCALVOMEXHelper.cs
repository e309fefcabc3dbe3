/*
 * Contract that updates a single variable from a default MQTT variable token. Nothing is returned
 * to the caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * ITransportDefaultMQTTVariableCALVOMEXHelper接口定义了修改单个变量的服务契约，包括：
     * 1. UpdateVariable(JToken param) - 通过MQTT变量修改单个变量
     */
    public interface ITransportDefaultMQTTVariableCALVOMEXHelper
    {
        void UpdateVariable(JToken param);
    }
}

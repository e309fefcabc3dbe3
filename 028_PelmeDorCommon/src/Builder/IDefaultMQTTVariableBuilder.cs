/*
 * Builds default MQTT variables: a JArray from a variable-type string, or one variable from a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDefaultMQTTVariableBuilder
    {
        //根据变量类型构建默认MQTT变量列表
        JArray GetVariableList(string param);

        //构建默认MQTT变量
        JToken GetVariable(JToken param);
    }
}

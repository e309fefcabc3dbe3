/*
 * Contract that adds one default MQTT variable from a request token plus a variable token, giving
 * back a string result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableAService接口定义了新增默认MQTT变量的服务契约，包括：
     * 1. AddVariable(JToken addVariableParam, JToken variableJToken) - 新增变量，返回字符串结果
     */
    public interface IDataLinkDefaultMQTTVariableAService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}

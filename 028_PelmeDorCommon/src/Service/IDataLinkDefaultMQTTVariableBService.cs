/*
 * Single-argument variant for adding a default MQTT variable: it takes one JToken and returns a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableBService接口定义了新增默认MQTT变量的服务契约，包括：
     * 1. AddVariable(JToken param) - 新增变量，返回字符串结果
     */
    public interface IDataLinkDefaultMQTTVariableBService
    {
        string AddVariable(JToken param);
    }
}

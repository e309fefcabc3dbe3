/*
 * Contract that adds several default MQTT variables from one JToken and returns them as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableCService接口定义了批量新增默认MQTT变量的服务契约，包括：
     * 1. AddVariableList(JToken param) - 批量新增变量，返回变量列表
     */
    public interface IDataLinkDefaultMQTTVariableCService
    {
        JArray AddVariableList(JToken param);
    }
}

/*
 * Combines single and batch add and delete for default MQTT variables. Deletes take a string or a
 * JArray, and adds return a string or a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableKService接口定义了添加和删除默认MQTT变量的服务契约
     */
    public interface IDataLinkDefaultMQTTVariableKService
    {
        void DeleteVariable(string param);
        JArray AddVariableList(JToken param);
        void DeleteVariableList(JArray param);
        string AddVariable(JToken param);
    }
}

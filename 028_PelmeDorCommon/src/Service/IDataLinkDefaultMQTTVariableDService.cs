/*
 * Contract that adds a JArray of variables alongside a request token, with nothing returned once
 * it finishes.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableDService接口定义了添加变量列表的服务契约，包括：
     * 1. AddVariableList(JToken addVariableListParam, JArray variableJArray) - 添加变量列表
     */
    public interface IDataLinkDefaultMQTTVariableDService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);
    }
}

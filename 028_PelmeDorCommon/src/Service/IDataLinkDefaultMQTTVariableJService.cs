using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableJService接口定义了添加变量列表
     * 和删除变量列表的服务契约，包括：
     * 1. AddVariableList(JToken addVariableListParam, JArray variableJArray) - 添加变量列表
     * 2. DeleteVariableList(string param) - 删除对应的变量数据
     */
    public interface IDataLinkDefaultMQTTVariableJService
    {
        /// <summary>
        /// Adds variables from the request and the variable array.
        /// </summary>
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);
        /// <summary>
        /// The list delete takes a single string.
        /// </summary>
        void DeleteVariableList(string param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableKBusinessService接口定义了默认MQTT变量的业务服务契约，包括：
     * 1. AddVariable(JToken param); - 添加变量
     * 2. AddVariableList(JToken param); - 添加变量列表
     * 3. DeleteVariable(string param); - 删除变量
     * 4. DeleteVariableList(JArray param); - 删除变量列表
     */
    public interface IDataLinkDefaultMQTTVariableKBusinessService
    {
        /// <summary>
        /// Here the single delete takes a string, while the list delete takes a JArray.
        /// </summary>
        void DeleteVariable(string param);
        void DeleteVariableList(JArray param);
        string AddVariable(JToken param);
        /// <summary>
        /// Adds take a JToken. The list add returns a JArray and the single add returns a string.
        /// </summary>
        JArray AddVariableList(JToken param);
    }
}

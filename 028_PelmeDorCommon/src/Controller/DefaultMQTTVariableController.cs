/*
 * Maps the /MQTT/Default route to the variable service for adding, updating, deleting, reading and
 * counting variables. Each method forwards its argument unchanged and returns the service's
 * result. The list, bulk delete and count operations take a parent id, while the single-item
 * operations take a variable id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix is one level above the PUB and SUB topic routes, so the variable URIs sit beside
    /// those two segments.
    /// </summary>
    [AppControllerAttribute("/MQTT/Default")]
    public class DefaultMQTTVariableController
    {
        /// <summary>
        /// 默认MQTT发布/订阅变量服务接口
        /// </summary>
        [AppResource("DefaultMQTTVariableService")]
        public IDefaultMQTTVariableService VariableService;

        /// <summary>
        /// 增加默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        /// <returns>默认MQTT发布/订阅变量ID字符串</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            // The returned id is the one the service generates; DefaultMQTTVariableServiceImpl
            // assigns a new GUID regardless of any Id in param.
            return VariableService.AddVariable(param);
        }

        /// <summary>
        /// 更新默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// 删除默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            VariableService.DeleteVariable(param);
        }

        /// <summary>
        /// 删除默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] string param)
        {
            // Unlike DeleteVariable, this call removes every variable whose parent_id equals
            // param.
            VariableService.DeleteVariableList(param);
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        /// <returns>默认MQTT发布/订阅变量JSON对象</returns>
        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter] string param)
        {
            return VariableService.GetVariable(param);
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        /// <returns>默认MQTT发布/订阅变量JSON数组</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter] string param)
        {
            // DefaultMQTTVariableServiceImpl returns null, not an empty array, when the parent has
            // no variables.
            return VariableService.GetVariableList(param);
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量数量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        /// <returns>默认MQTT发布/订阅变量数量</returns>
        [AppUri("GetVariableCount")]
        public int GetVariableCount([AppParameter] string param)
        {
            // Counts the rows with this parent id; with DefaultMQTTVariableServiceImpl, an unknown
            // parent gives whatever the count query returns for no matches.
            return VariableService.GetVariableCount(param);
        }
    }
}

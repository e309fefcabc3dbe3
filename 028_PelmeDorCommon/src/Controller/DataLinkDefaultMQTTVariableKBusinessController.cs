/*
 * Exposes four add and delete operations for MQTT variables under the /Business/MQTT/Default
 * route. Each method passes its argument unchanged to the injected business service and returns
 * that service's result, with no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// Two other controllers use this same route prefix, but none of the three repeats a URI name,
    /// so each operation under the prefix is handled by one class.
    /// </summary>
    [AppControllerAttribute("/Business/MQTT/Default")]
    public class DataLinkDefaultMQTTVariableKBusinessController
    {
        /// <summary>
        /// 数据链接默认MQTT发布/订阅变量管理业务服务接口
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableKBusinessService")]
        public IDataLinkDefaultMQTTVariableKBusinessService VariableService;

        /// <summary>
        /// 添加默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        /// <returns>默认MQTT发布/订阅变量ID字符串</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            return VariableService.AddVariable(param);
        }

        /// <summary>
        /// 添加默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON数组</param>
        /// <returns>默认MQTT发布/订阅变量ID字符串数组</returns>
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] JToken param)
        {
            // Takes an array of variable objects and returns whatever array the service produces
            // for them.
            return VariableService.AddVariableList(param);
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
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            // This DeleteVariableList takes a JArray, whereas the one in
            // DefaultMQTTVariableController takes a single parent id string.
            VariableService.DeleteVariableList(param);
        }
    }
}

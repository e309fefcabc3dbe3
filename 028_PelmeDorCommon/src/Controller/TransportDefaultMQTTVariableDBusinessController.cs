/*
 * Exposes single and bulk variable updates under /Business/MQTT/Default, forwarding the JSON
 * object or array unchanged to the transport business service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This class shares its prefix with the data-link and presentation business controllers; only
    /// UpdateVariable and UpdateVariableList are routed to it.
    /// </summary>
    [AppControllerAttribute("/Business/MQTT/Default")]
    public class TransportDefaultMQTTVariableDBusinessController
    {
        /// <summary>
        /// 表示默认MQTT发布/订阅变量管理业务服务接口
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableDBusinessService")]
        public ITransportDefaultMQTTVariableDBusinessService VariableService;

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
        /// 更新默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON数组</param>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            // The array is passed whole in one call; no per-item handling happens here.
            VariableService.UpdateVariableList(param);
        }
    }
}

/*
 * Routes UpdateVariable under /Business/Observer/MQTT/Default to the variable observer business
 * service, passing the JSON through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix differs from the non-business variable observer controller only by the leading
    /// /Business segment.
    /// </summary>
    [AppControllerAttribute("/Business/Observer/MQTT/Default")]
    public class DefaultMQTTVariableObserverBusinessController
    {
        /// <summary>
        /// 默认MQTT发布/订阅变量观察者业务服务接口
        /// </summary>
        [AppResource("DefaultMQTTVariableObserverBusinessService")]
        public IDefaultMQTTVariableObserverBusinessService VariableService;

        /// <summary>
        /// 设置默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}

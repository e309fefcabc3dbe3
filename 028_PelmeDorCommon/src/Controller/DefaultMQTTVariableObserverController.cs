/*
 * Routes UpdateVariable under /Observer/MQTT/Default to the variable observer service, with no
 * handling of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix adds /Observer in front of /MQTT/Default, keeping the observer update apart from
    /// the plain variable UpdateVariable route.
    /// </summary>
    [AppControllerAttribute("/Observer/MQTT/Default")]
    public class DefaultMQTTVariableObserverController
    {
        /// <summary>
        /// 默认MQTT发布/订阅变量观察者服务接口
        /// </summary>
        [AppResource("DefaultMQTTVariableObserverService")]
        public IDefaultMQTTVariableObserverService VariableService;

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

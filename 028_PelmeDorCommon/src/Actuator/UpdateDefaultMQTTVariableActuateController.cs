/*
 * Routes the UpdateVariable URI of the /Actuator/MQTT/Default controller to the injected update
 * actuator, passing the JSON on unchanged. Nothing is returned, so the caller gets no result or
 * status back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 更新默认MQTT变量控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class UpdateDefaultMQTTVariableActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// UpdateDefaultMQTTVariableActuator. UpdateVariable uses it without a null check, so it
        /// must be set before any call.
        /// </summary>
        [AppResource("UpdateDefaultMQTTVariableActuator")]
        public IUpdateDefaultMQTTVariableActuator VariableService;

        /// <summary>
        /// 更新默认MQTT变量
        /// </summary>
        /// <param name="param">默认MQTT变量</param>
        /// <returns>null</returns>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}

/*
 * Routes the AddVariable URI of the /Actuator/MQTT/Default controller to the injected add
 * actuator. The JSON parameter is passed on unchanged, and the identifier string the actuator
 * produces is returned.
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
    /// 添加默认MQTT变量控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class AddDefaultMQTTVariableActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// AddDefaultMQTTVariableActuator. AddVariable uses it without a null check, so it must be
        /// set before any call.
        /// </summary>
        [AppResource("AddDefaultMQTTVariableActuator")]
        public IAddDefaultMQTTVariableActuator VariableService;

        /// <summary>
        /// 添加默认MQTT变量
        /// </summary>
        /// <param name="param">默认MQTT变量</param>
        /// <returns>编号</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            return VariableService.AddVariable(param);
        }
    }
}

/*
 * Routes the AddVariableList URI of the /Actuator/MQTT/Default controller to the injected list
 * actuator. The JSON parameter is passed on unchanged, and the array of identifiers the actuator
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
    /// 添加默认MQTT变量列表控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class AddDefaultMQTTVariableListActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// AddDefaultMQTTVariableListActuator. AddVariableList uses it without a null check, so it
        /// must be set before any call.
        /// </summary>
        [AppResource("AddDefaultMQTTVariableListActuator")]
        public IAddDefaultMQTTVariableListActuator VariableService;

        /// <summary>
        /// 添加默认MQTT变量列表
        /// </summary>
        /// <param name="param">默认MQTT变量列表</param>
        /// <returns>编号列表</returns>
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter]JToken param)
        {
            return VariableService.AddVariableList(param);
        }
    }
}

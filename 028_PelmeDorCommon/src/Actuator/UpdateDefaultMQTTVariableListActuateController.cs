/*
 * Routes the UpdateVariableList URI of the /Actuator/MQTT/Default controller to the injected list
 * update actuator, passing the JSON array on unchanged. Nothing is returned, so the caller gets no
 * result or status back.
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
    /// 更新默认MQTT变量列表控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class UpdateDefaultMQTTVariableListActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// UpdateDefaultMQTTVariableListActuator. UpdateVariableList uses it without a null check,
        /// so it must be set before any call.
        /// </summary>
        [AppResource("UpdateDefaultMQTTVariableListActuator")]
        public IUpdateDefaultMQTTVariableListActuator VariableService;

        /// <summary>
        /// 更新默认MQTT变量列表
        /// </summary>
        /// <param name="param">默认MQTT变量列表</param>
        /// <returns>null</returns>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JArray param)
        {
            VariableService.UpdateVariableList(param);
        }
    }
}

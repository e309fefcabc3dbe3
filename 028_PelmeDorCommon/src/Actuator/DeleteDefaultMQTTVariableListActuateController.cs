/*
 * Routes the DeleteVariableList URI of the /Actuator/MQTT/Default controller to the injected list
 * delete actuator, passing the JSON array of identifiers on unchanged. Nothing is returned, so the
 * caller gets no result or status back.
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
    /// 删除默认MQTT变量列表控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class DeleteDefaultMQTTVariableListActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// DeleteDefaultMQTTVariableListActuator. DeleteVariableList uses it without a null check,
        /// so it must be set before any call.
        /// </summary>
        [AppResource("DeleteDefaultMQTTVariableListActuator")]
        public IDeleteDefaultMQTTVariableListActuator VariableService;

        /// <summary>
        /// 删除默认MQTT变量列表
        /// </summary>
        /// <param name="param">编号列表</param>
        /// <returns>null</returns>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter]JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
}

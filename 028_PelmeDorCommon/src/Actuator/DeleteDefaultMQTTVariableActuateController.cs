/*
 * Routes the DeleteVariable URI of the /Actuator/MQTT/Default controller to the injected delete
 * actuator, passing the identifier string on unchanged. Nothing is returned, so the caller gets no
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
    /// 删除默认MQTT变量控制器
    /// </summary>
    [AppController("/Actuator/MQTT/Default")]
    public class DeleteDefaultMQTTVariableActuateController
    {
        /// <summary>
        /// The framework injects this from the service registered as
        /// DeleteDefaultMQTTVariableActuator. DeleteVariable uses it without a null check, so it
        /// must be set before any call.
        /// </summary>
        [AppResource("DeleteDefaultMQTTVariableActuator")]
        public IDeleteDefaultMQTTVariableActuator VariableService;

        /// <summary>
        /// 删除默认MQTT变量
        /// </summary>
        /// <param name="param">编号</param>
        /// <returns>null</returns>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}

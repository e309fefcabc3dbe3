/*
 * Routes an "AddVariable" request under "/Actuator/PLC/Mitsubishi" to the injected
 * AddMitsubishiPLCVariableActuator resource and returns its string result unchanged. The
 * controller keeps no state and does no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加三菱PLC变量执行机构控制器
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class AddMitsubishiPLCVariableActuateController
    {
        /// <summary>
        /// 添加三菱PLC变量执行机构
        /// </summary>
        [AppResource("AddMitsubishiPLCVariableActuator")]
        public IAddMitsubishiPLCVariableActuator VariableService;
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">变量</param>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            // Exceptions from the service are not caught here and reach the caller directly.
            return VariableService.AddVariable(param);
        }
    }
}

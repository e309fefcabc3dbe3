/*
 * Shares the "/Actuator/PLC/Mitsubishi" prefix with the single-variable actuator controller, but
 * routes "AddVariableList" to the AddMitsubishiPLCVariableListActuator resource. It passes the
 * JSON through and returns the service's array untouched.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加三菱PLC变量列表执行机构控制器
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class AddMitsubishiPLCVariableListActuateController
    {
        /// <summary>
        /// 添加三菱PLC变量执行机构
        /// </summary>
        [AppResource("AddMitsubishiPLCVariableListActuator")]
        public IAddMitsubishiPLCVariableListActuator VariableService;
        /// <summary>
        /// 添加变量列表
        /// </summary>
        /// <param name="param">变量列表</param>
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] JToken param)
        {
            // No check is made on the result, so a null array from the service reaches the caller
            // as null.
            return VariableService.AddVariableList(param);
        }
    }
}

/*
 * Pairs a contract for updating one Siemens PLC variable with a controller whose UpdateVariable
 * method hands its JToken parameter to the VariableService field and returns nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region UpdateSiemensPLCVariableActuator
    /// <summary>
    /// Actuator 资源标记：“UpdateSiemensPLCVariableActuator”，
    /// 用于 /Actuator/PLC/Siemens/UpdateVariable 的控制器调用
    /// </summary>
    public interface IUpdateSiemensPLCVariableActuator
    {
        /// <summary>
        /// Accepts any JToken shape; the controller does no checking, so validation and failure
        /// reporting, by exception, belong to the implementation.
        /// </summary>
        void UpdateVariable(JToken param);
    }
    #endregion UpdateSiemensPLCVariableActuator

    // Actuator Controller

    #region UpdateSiemensPLCVariableActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/UpdateVariable 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class UpdateSiemensPLCVariableActuateController
    {
        /// <summary>
        /// Null until assigned, in which case UpdateVariable throws NullReferenceException.
        /// </summary>
        [AppResource("UpdateSiemensPLCVariableActuator")]
        public IUpdateSiemensPLCVariableActuator VariableService;

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
    #endregion UpdateSiemensPLCVariableActuateController
}

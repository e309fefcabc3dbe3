/*
 * Pairs a contract for updating one Mitsubishi PLC variable with a controller whose UpdateVariable
 * method forwards a JToken parameter to the VariableService field and returns nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region UpdateMitsubishiPLCVariableActuator
    /// <summary>
    /// Actuator 资源标记：“UpdateMitsubishiPLCVariableActuator”，
    /// 用于 /Actuator/PLC/Mitsubishi/UpdateVariable 的控制器调用
    /// </summary>
    public interface IUpdateMitsubishiPLCVariableActuator
    {
        /// <summary>
        /// Takes any JToken, so the shape of the update data is checked, if at all, only by the
        /// implementation; no result is returned.
        /// </summary>
        void UpdateVariable(JToken param);
    }
    #endregion UpdateMitsubishiPLCVariableActuator

    // Actuator Controller

    #region UpdateMitsubishiPLCVariableActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Mitsubishi”，
    /// 用于 /Actuator/PLC/Mitsubishi/UpdateVariable 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class UpdateMitsubishiPLCVariableActuateController
    {
        /// <summary>
        /// Null until assigned; UpdateVariable then throws NullReferenceException.
        /// </summary>
        [AppResource("UpdateMitsubishiPLCVariableActuator")]
        public IUpdateMitsubishiPLCVariableActuator VariableService;

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
    #endregion UpdateMitsubishiPLCVariableActuateController
}

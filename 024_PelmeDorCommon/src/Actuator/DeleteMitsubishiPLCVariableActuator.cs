/*
 * Pairs a contract for deleting one Mitsubishi PLC variable, identified by a string, with a
 * controller whose DeleteVariable method forwards that string to the VariableService field and
 * returns nothing.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region DeleteMitsubishiPLCVariableActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteMitsubishiPLCVariableActuator”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteVariable 的控制器调用
    /// </summary>
    public interface IDeleteMitsubishiPLCVariableActuator
    {
        /// <summary>
        /// Nothing is returned, so success is silent and failure shows only as an exception thrown
        /// by the implementation.
        /// </summary>
        void DeleteVariable(string param);
    }
    #endregion DeleteMitsubishiPLCVariableActuator

    // Actuator Controller

    #region DeleteMitsubishiPLCVariableActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Mitsubishi”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteVariable 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class DeleteMitsubishiPLCVariableActuateController
    {
        /// <summary>
        /// Must be assigned before DeleteVariable runs, or the call throws NullReferenceException.
        /// </summary>
        [AppResource("DeleteMitsubishiPLCVariableActuator")]
        public IDeleteMitsubishiPLCVariableActuator VariableService;

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
    #endregion DeleteMitsubishiPLCVariableActuateController
}

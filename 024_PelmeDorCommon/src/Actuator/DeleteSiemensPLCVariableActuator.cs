/*
 * Pairs a contract for deleting one Siemens PLC variable, named by a string, with a controller
 * whose DeleteVariable method forwards that string to the VariableService field.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region DeleteSiemensPLCVariableActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteSiemensPLCVariableActuator”，
    /// 用于 /Actuator/PLC/Siemens/DeleteVariable 的控制器调用
    /// </summary>
    public interface IDeleteSiemensPLCVariableActuator
    {
        /// <summary>
        /// Void result: the controller returns nothing, and any failure reaches the caller only as
        /// an exception from the implementation.
        /// </summary>
        void DeleteVariable(string param);
    }
    #endregion DeleteSiemensPLCVariableActuator

    // Actuator Controller

    #region DeleteSiemensPLCVariableActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/DeleteVariable 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class DeleteSiemensPLCVariableActuateController
    {
        /// <summary>
        /// Must be assigned before DeleteVariable is called, or it throws NullReferenceException.
        /// </summary>
        [AppResource("DeleteSiemensPLCVariableActuator")]
        public IDeleteSiemensPLCVariableActuator VariableService;

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
    #endregion DeleteSiemensPLCVariableActuateController
}

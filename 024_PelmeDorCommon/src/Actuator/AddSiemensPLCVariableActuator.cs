/*
 * Pairs a service contract for adding a Siemens PLC variable with a controller whose AddVariable
 * method forwards its parameter to whatever object is placed in the VariableService field and
 * returns that object's string result.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region AddSiemensPLCVariableActuator
    /// <summary>
    /// Actuator 资源标记：“AddSiemensPLCVariableActuator”，
    /// 用于 /Actuator/PLC/Siemens/AddVariable 的控制器调用
    /// </summary>
    public interface IAddSiemensPLCVariableActuator
    {
        /// <summary>
        /// The string an implementation returns passes through the controller unchanged.
        /// </summary>
        string AddVariable(JToken param);
    }
    #endregion AddSiemensPLCVariableActuator

    // Actuator Controller

    #region AddSiemensPLCVariableActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/AddVariable 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class AddSiemensPLCVariableActuateController
    {
        /// <summary>
        /// Stays null unless assigned; AddVariable then throws NullReferenceException.
        /// </summary>
        [AppResource("AddSiemensPLCVariableActuator")]
        public IAddSiemensPLCVariableActuator VariableService;

        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            return VariableService.AddVariable(param);
        }
    }
    #endregion AddSiemensPLCVariableActuateController
}

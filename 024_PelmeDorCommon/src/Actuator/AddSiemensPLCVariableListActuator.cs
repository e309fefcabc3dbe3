/*
 * Pairs a service contract for adding a list of Siemens PLC variables with a controller whose
 * AddVariableList method hands its JToken parameter to the VariableService field and returns the
 * JArray it gets back.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region AddSiemensPLCVariableListActuator
    /// <summary>
    /// Actuator 资源标记：“AddSiemensPLCVariableListActuator”，
    /// 用于 /Actuator/PLC/Siemens/AddVariableList 的控制器调用
    /// </summary>
    public interface IAddSiemensPLCVariableListActuator
    {
        /// <summary>
        /// Takes a JToken rather than a JArray, so the controller accepts any JSON shape and leaves
        /// checking it to the implementation.
        /// </summary>
        JArray AddVariableList(JToken param);
    }
    #endregion AddSiemensPLCVariableListActuator

    // Actuator Controller

    #region AddSiemensPLCVariableListActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/AddVariableList 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class AddSiemensPLCVariableListActuateController
    {
        /// <summary>
        /// Must be assigned before AddVariableList is called, or the call throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("AddSiemensPLCVariableListActuator")]
        public IAddSiemensPLCVariableListActuator VariableService;

        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] JToken param)
        {
            return VariableService.AddVariableList(param);
        }
    }
    #endregion AddSiemensPLCVariableListActuateController
}

/*
 * Pairs a contract for deleting several Siemens PLC variables with a controller whose
 * DeleteVariableList method hands a JArray parameter to the VariableService field and returns
 * nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region DeleteSiemensPLCVariableListActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteSiemensPLCVariableListActuator”，
    /// 用于 /Actuator/PLC/Siemens/DeleteVariableList 的控制器调用
    /// </summary>
    public interface IDeleteSiemensPLCVariableListActuator
    {
        /// <summary>
        /// The controller neither checks nor copies the array reference it passes, so an empty or
        /// null JArray reaches the implementation unchanged.
        /// </summary>
        void DeleteVariableList(JArray param);
    }
    #endregion DeleteSiemensPLCVariableListActuator

    // Actuator Controller

    #region DeleteSiemensPLCVariableListActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/DeleteVariableList 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class DeleteSiemensPLCVariableListActuateController
    {
        /// <summary>
        /// Null until something assigns it, in which case DeleteVariableList throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("DeleteSiemensPLCVariableListActuator")]
        public IDeleteSiemensPLCVariableListActuator VariableService;

        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
    #endregion DeleteSiemensPLCVariableListActuateController
}

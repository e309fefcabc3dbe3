/*
 * Pairs a contract for deleting several Mitsubishi PLC variables with a controller whose
 * DeleteVariableList method forwards a JArray parameter to the VariableService field and returns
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

    #region DeleteMitsubishiPLCVariableListActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteMitsubishiPLCVariableListActuator”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteVariableList 的控制器调用
    /// </summary>
    public interface IDeleteMitsubishiPLCVariableListActuator
    {
        /// <summary>
        /// Unlike the single-variable delete, which takes a string, this takes a JArray; the
        /// controller passes it on unchanged, so an empty or null array reaches the implementation
        /// as is.
        /// </summary>
        void DeleteVariableList(JArray param);
    }
    #endregion DeleteMitsubishiPLCVariableListActuator

    // Actuator Controller

    #region DeleteMitsubishiPLCVariableListActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Mitsubishi”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteVariableList 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class DeleteMitsubishiPLCVariableListActuateController
    {
        /// <summary>
        /// Stays null until assigned; DeleteVariableList then throws NullReferenceException.
        /// </summary>
        [AppResource("DeleteMitsubishiPLCVariableListActuator")]
        public IDeleteMitsubishiPLCVariableListActuator VariableService;

        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
    #endregion DeleteMitsubishiPLCVariableListActuateController
}

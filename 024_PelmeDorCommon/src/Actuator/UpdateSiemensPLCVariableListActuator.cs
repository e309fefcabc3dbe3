/*
 * Pairs a contract for updating several Siemens PLC variables with a controller whose
 * UpdateVariableList method passes a JArray to the VarialeService field and returns nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region UpdateSiemensPLCVariableListActuator
    /// <summary>
    /// Actuator 资源标记：“UpdateSiemensPLCVariableListActuator”，
    /// 用于 /Actuator/PLC/Siemens/UpdateVariableList 的控制器调用
    /// </summary>
    public interface IUpdateSiemensPLCVariableListActuator
    {
        /// <summary>
        /// Takes a JArray where the single-variable update takes a JToken; the controller forwards
        /// the array reference unchanged, including when it is empty or null.
        /// </summary>
        void UpdateVariableList(JArray param);
    }
    #endregion UpdateSiemensPLCVariableListActuator

    // Actuator Controller

    #region UpdateSiemensPLCVariableListActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/UpdateVariableList 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class UpdateSiemensPLCVariableListActuateController
    {
        /// <summary>
        /// Null until assigned; UpdateVariableList then throws NullReferenceException.
        /// </summary>
        [AppResource("UpdateSiemensPLCVariableListActuator")]
        public IUpdateSiemensPLCVariableListActuator VarialeService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            VarialeService.UpdateVariableList(param);
        }
    }
    #endregion UpdateSiemensPLCVariableListActuateController
}

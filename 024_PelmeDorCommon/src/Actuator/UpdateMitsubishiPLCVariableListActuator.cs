/*
 * Pairs a contract for updating several Mitsubishi PLC variables with a controller whose
 * UpdateVariableList method forwards a JArray to the VarialeService field and returns nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region UpdateMitsubishiPLCVariableListActuator
    /// <summary>
    /// Actuator 资源标记：“UpdateMitsubishiPLCVariableListActuator”，
    /// 用于 /Actuator/PLC/Mitsubishi/UpdateVariableList 的控制器调用
    /// </summary>
    public interface IUpdateMitsubishiPLCVariableListActuator
    {
        /// <summary>
        /// Unlike the single update, which accepts any JToken, this requires a JArray; empty or
        /// null arrays are passed on unchanged.
        /// </summary>
        void UpdateVariableList(JArray param);
    }
    #endregion UpdateMitsubishiPLCVariableListActuator

    // Actuator Controller

    #region UpdateMitsubishiPLCVariableListActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Mitsubishi”，
    /// 用于 /Actuator/PLC/Mitsubishi/UpdateVariableList 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class UpdateMitsubishiPLCVariableListActuateController
    {
        /// <summary>
        /// Must be assigned before UpdateVariableList is called, or the call throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("UpdateMitsubishiPLCVariableListActuator")]
        public IUpdateMitsubishiPLCVariableListActuator VarialeService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            VarialeService.UpdateVariableList(param);
        }
    }
    #endregion UpdateMitsubishiPLCVariableListActuateController
}

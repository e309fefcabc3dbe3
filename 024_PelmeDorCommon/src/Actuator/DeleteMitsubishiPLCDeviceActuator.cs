/*
 * Pairs a contract for deleting a Mitsubishi PLC device with a controller whose DeleteDevice
 * method passes its string parameter straight to the DeviceService field.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region DeleteMitsubishiPLCDeviceActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteMitsubishiPLCDeviceActuator”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteDevice 的控制器调用
    /// </summary>
    public interface IDeleteMitsubishiPLCDeviceActuator
    {
        /// <summary>
        /// Returns nothing, so the controller reports no outcome; a failure can only surface as an
        /// exception from the implementation.
        /// </summary>
        void DeleteDevice(string param);
    }
    #endregion DeleteMitsubishiPLCDeviceActuator

    // Actuator Controller

    #region DeleteMitsubishiPLCDeviceActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Mitsubishi”，
    /// 用于 /Actuator/PLC/Mitsubishi/DeleteDevice 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Mitsubishi")]
    public class DeleteMitsubishiPLCDeviceActuateController
    {
        /// <summary>
        /// Null until assigned, in which case DeleteDevice throws NullReferenceException.
        /// </summary>
        [AppResource("DeleteMitsubishiPLCDeviceActuator")]
        public IDeleteMitsubishiPLCDeviceActuator DeviceService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            DeviceService.DeleteDevice(param);
        }
    }
    #endregion DeleteMitsubishiPLCDeviceActuateController
}

/*
 * Pairs a contract for deleting a Siemens PLC device with a controller whose DeleteDevice method
 * passes its string parameter to the DeviceService field and returns nothing.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    // Actuator Resource

    #region DeleteSiemensPLCDeviceActuator
    /// <summary>
    /// Actuator 资源标记：“DeleteSiemensPLCDeviceActuator”，
    /// 用于 /Actuator/PLC/Siemens/DeleteDevice 的控制器调用
    /// </summary>
    public interface IDeleteSiemensPLCDeviceActuator
    {
        /// <summary>
        /// Has the same signature as the Mitsubishi and vendor-neutral delete-device contracts, but
        /// is a separate interface with its own resource tag.
        /// </summary>
        void DeleteDevice(string param);
    }
    #endregion DeleteSiemensPLCDeviceActuator

    // Actuator Controller

    #region DeleteSiemensPLCDeviceActuateController
    /// <summary>
    /// 控制器标记：“/Actuator/PLC/Siemens”，
    /// 用于 /Actuator/PLC/Siemens/DeleteDevice 的请求响应
    /// </summary>
    [AppController("/Actuator/PLC/Siemens")]
    public class DeleteSiemensPLCDeviceActuateController
    {
        /// <summary>
        /// Null until assigned; DeleteDevice then throws NullReferenceException.
        /// </summary>
        [AppResource("DeleteSiemensPLCDeviceActuator")]
        public IDeleteSiemensPLCDeviceActuator DeviceService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            DeviceService.DeleteDevice(param);
        }
    }
    #endregion DeleteSiemensPLCDeviceActuateController
}

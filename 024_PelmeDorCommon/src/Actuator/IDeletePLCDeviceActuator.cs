/*
 * Declares only a device-delete contract whose resource tag names no PLC vendor; a string
 * parameter is passed in and nothing is returned.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator
{
    #region DeletePLCDeviceActuator
    /// <summary>
    /// Actuator 资源标记：“DeletePLCDeviceActuator”，
    /// 用于 /Actuator/PLC/DeleteDevice 的控制器调用
    /// </summary>
    public interface IDeletePLCDeviceActuator
    {
        void DeleteDevice(string param);
    }
    #endregion DeletePLCDeviceActuator
}

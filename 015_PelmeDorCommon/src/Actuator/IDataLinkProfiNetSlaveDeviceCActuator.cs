/*
 * Single-method contract taking a JSON token and returning a string;
 * DataLinkProfiNetSlaveDeviceCActuatorImpl returns the new device id or null.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加PROFINET从站设备执行器
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceCActuator
    {
        string AddDevice(JToken param);
    }
}

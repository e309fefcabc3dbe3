/*
 * Implemented by TransportProfiNetSlaveDeviceActuatorImpl, which sends the JSON token to the slave
 * UpdateDevice request.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 修改PROFINET从站设备执行器
    /// </summary>
    public interface ITransportProfiNetSlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}

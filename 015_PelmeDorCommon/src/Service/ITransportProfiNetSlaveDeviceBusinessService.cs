/*
 * Defines one void device update that receives its data as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveDeviceBusinessService
    {
        void UpdateDevice(JToken param);
    }
}

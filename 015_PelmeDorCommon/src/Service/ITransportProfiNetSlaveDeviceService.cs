/*
 * Exposes a single void device update that takes a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveDeviceService
    {
        void UpdateDevice(JToken param);
    }
}

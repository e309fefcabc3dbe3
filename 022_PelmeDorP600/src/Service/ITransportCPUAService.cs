/*
 * Contract with one method, UpdateDevice, taking a JSON token; implementations decide what it
 * updates.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ITransportCPUAService
    {
        void UpdateDevice(JToken param);
    }
}

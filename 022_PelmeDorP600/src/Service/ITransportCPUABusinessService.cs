/*
 * Declares one operation that updates a device from a JSON token.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;
    
    public interface ITransportCPUABusinessService
    {
        void UpdateDevice(JToken param);
    }
}

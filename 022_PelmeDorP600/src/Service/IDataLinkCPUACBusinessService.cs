/*
 * Declares one operation that adds a remote device from JSON and returns a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;
    public interface IDataLinkCPUACBusinessService
    {
        string AddRemoteDevice(JToken param);
    }
}

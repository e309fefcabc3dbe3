/*
 * Declares one operation that adds a device from JSON and returns a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;
    public interface IDataLinkCPUAAService
    {
        string AddDevice(JToken param);
    }
}

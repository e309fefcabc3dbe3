/*
 * Declares one operation that adds a remote device described by a JSON token and returns a string.
 */
namespace PelmeDor.P600.Actuator
{
    using Newtonsoft.Json.Linq;
    public interface IDataLinkCPUACActuator
    {
        string AddRemoteDevice(JToken param);
    }
}

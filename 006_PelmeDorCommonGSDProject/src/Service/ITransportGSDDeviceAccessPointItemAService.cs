/*
 * Declares reading a device access point item as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDeviceAccessPointItemAService
    {
        JToken GetDevice(JToken param);
    }
}

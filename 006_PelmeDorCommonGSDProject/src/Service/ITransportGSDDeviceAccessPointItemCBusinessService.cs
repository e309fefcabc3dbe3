/*
 * Declares reading a device access point item as a JToken from a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDeviceAccessPointItemCBusinessService
    {
        JToken GetDevice(string param);
    }
}

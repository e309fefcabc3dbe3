/*
 * Declares create, read and delete operations for device access point items, with lookups by
 * string or by JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDDeviceAccessPointItemService
    {
        string AddDevice(JToken param);

        JArray GetDeviceList(string param);

        JToken GetDevice(string param);
        JToken GetDeviceByGSDId(JToken param);
        void DeleteDevice(string param);
    }
}

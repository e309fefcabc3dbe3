/*
 * Declares device storage operations. AddDevice returns a string, and the update members take a
 * JToken. DeleteDevice, GetDevice, GetDeviceList and GetDeviceCount take a string and return
 * nothing, a JToken, a JArray and an int respectively.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCDeviceService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void UpdateDeviceType(JToken param);
        void DeleteDevice(string param);
        JToken GetDevice(string param);
        JArray GetDeviceList(string param);
        int GetDeviceCount(string param);
    }
}

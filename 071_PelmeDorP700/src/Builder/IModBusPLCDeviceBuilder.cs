/*
 * Contract returning ModBus PLC devices as a JSON list or single token.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Builder
{
    public interface IModBusPLCDeviceBuilder
    {
        JArray GetDeviceList(string param);

        JToken GetDevice(JToken param);
    }
}

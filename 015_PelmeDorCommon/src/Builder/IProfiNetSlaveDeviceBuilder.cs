/*
 * Pairs a device list lookup by string with a single-device lookup by JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET从站设备构造器
    /// </summary>
    public interface IProfiNetSlaveDeviceBuilder
    {
        JArray GetDeviceList(string param);
        JToken GetDevice(JToken param);
    }
}

/*
 * Pairs a list lookup keyed by a string, which returns a JSON array, with a single-item lookup
 * keyed by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// BUILDER_PLC_MITSUBISHI_DEVICE命令的构建器接口
    /// </summary>
    public interface IPLCDeviceBuilder
    {
        JArray GetDeviceList(string param);
        JToken GetDevice(JToken param);
    }
}

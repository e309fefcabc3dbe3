/*
 * Builds P500 PLC device JSON: a list from a string parameter, or one device from a JSON one.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;

namespace PelmeDor.P500.Builder
{
    public interface IP500PLCDeviceBuilder
    {
        JArray GetDeviceList(string param);
        JToken GetDevice(JToken param);
    }
}

/*
 * Produces device data as JSON, either from raw XML text or from a JSON token parameter.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    public interface IGetDeviceRemoter
    {
        JToken GetDeviceFromXml(string xmlText);
        JToken GetDevice(JToken param);
    }
}

/*
 * Declares two lookups by string: the list of free positions, and a single free position.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDevicePositionConfigService
    {
        JArray GetFreePositionList(string param);
        JToken GetFreePosition(string param);
    }
}

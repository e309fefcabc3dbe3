/*
 * Declares GetPortList, a parameterless query returning COM port options as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IModbusCOMPortConfigService
    {
        JArray GetPortList();
    }
}

/*
 * Declares GetStopBitList, a parameterless query returning its options as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IModbusStopBitConfigService
    {
        JArray GetStopBitList();
    }
}

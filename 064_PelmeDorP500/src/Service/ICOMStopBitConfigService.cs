/*
 * Contract returning the full stop-bit list or one entry looked up by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMStopBitConfigService
    {
        JArray GetStopBitList();
        JToken GetStopBitByName(string param);
    }
}

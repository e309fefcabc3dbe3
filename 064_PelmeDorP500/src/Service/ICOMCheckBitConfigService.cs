/*
 * Contract returning the full check-bit list or one entry looked up by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMCheckBitConfigService
    {
        JArray GetCheckBitList();
        JToken GetCheckBitByName(string param);
    }
}

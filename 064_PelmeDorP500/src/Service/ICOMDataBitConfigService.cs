/*
 * Contract returning the full data-bit list or one entry looked up by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMDataBitConfigService
    {
        JArray GetDataBitList();
        JToken GetDataBitByName(string param);
    }
}

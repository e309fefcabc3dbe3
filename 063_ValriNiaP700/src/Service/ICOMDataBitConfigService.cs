/*
 * Exposes data bit options as a JSON array and finds a single entry by its name string.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Service
{
    public interface ICOMDataBitConfigService
    {
        JArray GetDataBitList();
        JToken GetDataBitByName(string param);
    }
}

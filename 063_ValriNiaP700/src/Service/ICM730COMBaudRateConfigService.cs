/*
 * Looks up baud rates, returning either the full list as a JSON array or one entry by name.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Service
{
    public interface ICM730COMBaudRateConfigService
    {
        JArray GetBaudRateList();
        JToken GetBaudRateByName(string param);
    }
}

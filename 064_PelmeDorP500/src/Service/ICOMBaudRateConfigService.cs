/*
 * Contract returning the full baud-rate list or one entry looked up by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMBaudRateConfigService
    {
        JArray GetBaudRateList();
        JToken GetBaudRateByName(string param);
    }
}

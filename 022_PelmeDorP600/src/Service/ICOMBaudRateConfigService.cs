/*
 * Declares baud rate configuration lookups: the full list as a JSON array, or one entry found by
 * name.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ICOMBaudRateConfigService
    {
        JArray GetBaudRateList();

        JToken GetBaudRateByName(string param);
    }
}

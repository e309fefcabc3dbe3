/*
 * Declares stop bit configuration lookups: the full list as a JSON array, or one entry found by
 * name.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ICOMStopBitConfigService
    {
        JArray GetStopBitList();

        JToken GetStopBitByName(string param);
    }
}

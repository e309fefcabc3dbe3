/*
 * Declares two lookups: the transmission rates as an array by string, and a single rate chosen by
 * a value token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetTransmissionRateConfigService
    {
        JArray GetTransmissionRateList(string param);
        JToken GetTransmissionRateByValue(JToken param);
    }
}

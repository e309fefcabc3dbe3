/*
 * Declares two lookups: a slot list by a string, and a single slot by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubSlotHardwareService
    {
        JArray GetSlotList(string param);
        JToken GetSlot(JToken param);
    }
}

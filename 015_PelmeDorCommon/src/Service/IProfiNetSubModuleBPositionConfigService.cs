/*
 * Declares a lookup that returns an array of slots for a JSON token query.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleBPositionConfigService
    {
        JArray GetSlotList(JToken param);
    }
}

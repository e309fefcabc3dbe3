/*
 * Declares a lookup that returns an array of free positions for a JSON token query.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetModuleCPositionConfigService
    {
        JArray GetFreePositionList(JToken param);
    }
}

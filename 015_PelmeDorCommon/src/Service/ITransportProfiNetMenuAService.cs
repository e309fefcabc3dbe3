/*
 * Declares two lookups: a JToken yields a JArray, and two JTokens together yield one JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetMenuAService
    {
        JArray GetMenuListByDataId(JToken param);

        JToken GetMenu(JToken getMenuParam, JToken menuJToken);
    }
}

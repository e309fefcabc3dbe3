/*
 * Contract for loading modules and attaching each module's channel list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPChannelGroupBuilder
    {
        JArray GetModuleList(string param);

        JToken GetModule(JToken param);
    }
}

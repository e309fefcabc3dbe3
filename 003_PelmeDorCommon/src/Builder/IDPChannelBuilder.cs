/*
 * Returns a module's channel array; DPChannelGroupBuilderImpl passes the module Id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPChannelBuilder
    {
        JArray GetChannelList(string param);
    }
}

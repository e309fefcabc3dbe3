/*
 * Contract for loading packs and attaching each pack's module list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPChannelPackBuilder
    {
        JArray GetPackList(string param);

        JToken GetPack(JToken param);

    }
}

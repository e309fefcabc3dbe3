/*
 * Contract loading one DP configuration by parent id, with its devices.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPConfigBuilder
    {
        JToken GetConfigByParentId(JToken param);
    }
}

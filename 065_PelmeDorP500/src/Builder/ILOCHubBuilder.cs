/*
 * Returns a JSON array of LOC entries for a parent identifier string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ILOCHubBuilder
    {
        JArray GetLOCListByParentId(string param);
    }
}

/*
 * Declares a LOC lookup by parent id, returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface ILOCBuilder
    {
        JToken GetLOCByParentId(string param);
    }
}

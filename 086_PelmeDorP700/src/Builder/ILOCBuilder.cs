/*
 * Declares fetching one LOC JSON token from a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ILOCBuilder
    {
        JToken GetLOCByParentId(string param);
    }
}

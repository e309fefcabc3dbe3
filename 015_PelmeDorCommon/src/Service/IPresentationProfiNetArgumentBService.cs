/*
 * Declares fetching an array of arguments selected by data id from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetArgumentBService
    {
        JArray GetArgumentListByDataId(JToken param);
    }
}

/*
 * Declares fetching an array of arguments by parent id from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetArgumentCService
    {
        JArray GetArumentListByParentId(JToken param);
    }
}

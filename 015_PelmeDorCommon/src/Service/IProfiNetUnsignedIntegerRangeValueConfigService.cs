/*
 * Declares fetching a range list from a JSON token; the result is typed as a token, not an array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetUnsignedIntegerRangeValueConfigService
    {
        JToken GetRangeList(JToken param);
    }
}

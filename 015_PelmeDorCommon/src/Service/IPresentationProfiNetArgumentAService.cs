/*
 * Declares fetching an argument token from a query token and an argument token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetArgumentAService
    {
        JToken GetArgument(JToken getArgParam, JToken argJToken);
    }
}

/*
 * Declares two updates: an argument list from a JSON array, and a single argument from a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetArgumentService
    {
        void UpdateArgumentList(JArray param);
        void UpdateArgument(JToken param);
    }
}

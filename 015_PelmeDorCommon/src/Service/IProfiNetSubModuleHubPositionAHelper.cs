/*
 * Declares a void operation that adds a position described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleHubPositionAHelper
    {
        void AddPosition(JToken param);
    }
}

/*
 * Declares a void operation that adds a list of positions described by one JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleHubPositionBHelper
    {
        void AddPositionList(JToken param);
    }
}

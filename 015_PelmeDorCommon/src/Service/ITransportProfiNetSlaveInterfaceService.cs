/*
 * Defines one void interface update keyed by a parent id, taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveInterfaceService
    {
        void UpdateInterfaceByParentId(JToken param);
    }
}

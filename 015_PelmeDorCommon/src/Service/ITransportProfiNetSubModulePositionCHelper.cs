/*
 * Exposes a single void allocation method that takes a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSubModulePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}

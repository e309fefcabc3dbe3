/*
 * Defines a single void allocation method that takes a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModulePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}

/*
 * Declares one void allocation method whose input is a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModulePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}

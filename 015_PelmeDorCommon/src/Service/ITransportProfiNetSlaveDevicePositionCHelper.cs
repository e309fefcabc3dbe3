/*
 * Defines a single void allocation method whose input is a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveDevicePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}

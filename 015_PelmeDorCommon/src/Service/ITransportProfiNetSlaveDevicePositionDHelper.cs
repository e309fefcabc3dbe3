/*
 * Declares one lookup that turns a string argument into a position JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveDevicePositionDHelper
    {
        JToken GetPosition(string param);
    }
}

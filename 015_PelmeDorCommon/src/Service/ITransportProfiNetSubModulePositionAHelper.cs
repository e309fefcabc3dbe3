/*
 * Defines one method that takes a JToken and returns a position JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSubModulePositionAHelper
    {
        JToken GetPosition(JToken param);
    }
}

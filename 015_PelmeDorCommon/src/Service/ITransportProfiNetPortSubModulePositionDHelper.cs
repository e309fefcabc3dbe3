/*
 * Exposes one void position update whose argument is a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModulePositionDHelper
    {
        void UpdatePosition(JToken param);
    }
}

/*
 * Exposes one void position update that receives a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModulePositionDHelper
    {
        void UpdatePosition(JToken param);
    }
}

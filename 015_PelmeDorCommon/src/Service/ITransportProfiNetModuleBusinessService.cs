/*
 * Declares a single void module update that takes its input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModuleBusinessService
    {
        void UpdateModule(JToken param);
    }
}

/*
 * Declares a single void module update whose argument is a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSubModuleBusinessService
    {
        void UpdateModule(JToken param);
    }
}

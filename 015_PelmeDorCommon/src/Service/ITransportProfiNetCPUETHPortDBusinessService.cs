/*
 * Defines a single void port update method that accepts a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortDBusinessService
    {
        void UpdatePort(JToken param);
    }
}

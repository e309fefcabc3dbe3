/*
 * Defines a single void port update that takes its data as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortAService
    {
        void UpdatePort(JToken param);
    }
}

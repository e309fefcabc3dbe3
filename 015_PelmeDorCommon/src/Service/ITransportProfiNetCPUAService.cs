/*
 * Declares one void CPU update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUAService
    {
        void UpdateCPU(JToken param);
    }
}

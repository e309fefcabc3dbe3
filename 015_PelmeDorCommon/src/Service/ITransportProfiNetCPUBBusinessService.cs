/*
 * Declares a void CPU update whose signature matches the A service contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUBBusinessService
    {
        void UpdateCPU(JToken param);
    }
}

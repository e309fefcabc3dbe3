/*
 * Declares one void operation whose only input is a Newtonsoft JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUBService
    {
        void UpdateCPU(JToken param);
    }
}

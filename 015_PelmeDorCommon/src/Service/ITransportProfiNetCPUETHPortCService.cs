/*
 * Exposes one void port update method whose argument is a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortCService
    {
        void UpdatePort(JToken param);
    }
}

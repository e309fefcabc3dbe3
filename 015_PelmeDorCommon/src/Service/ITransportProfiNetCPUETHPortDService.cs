/*
 * Declares one void port update that receives its input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortDService
    {
        void UpdatePort(JToken param);
    }
}

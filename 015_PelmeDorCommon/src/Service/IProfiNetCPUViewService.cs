/*
 * Declares a lookup that fetches a CPU JSON token by a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPUViewService
    {
        JToken GetCPU(string param);
    }
}

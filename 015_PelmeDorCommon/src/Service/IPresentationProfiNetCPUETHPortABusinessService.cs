/*
 * Declares a parameterless getter that returns a port as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetCPUETHPortABusinessService
    {
        JToken GetPort();
    }
}

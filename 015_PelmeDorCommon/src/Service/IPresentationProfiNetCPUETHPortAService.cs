/*
 * Declares a parameterless port getter whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetCPUETHPortAService
    {
        JToken GetPort();
    }
}

/*
 * Contract that supplies a CPU as a JSON token, with no input.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ICPUBuilder
    {
        JToken GetCPU();
    }
}

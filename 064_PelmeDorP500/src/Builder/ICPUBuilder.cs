/*
 * Contract with a parameterless method returning a single JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ICPUBuilder
    {
        JToken GetCPU();
    }
}

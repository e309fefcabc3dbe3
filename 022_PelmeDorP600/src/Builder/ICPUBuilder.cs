/*
 * Declares one parameterless call that returns a device as a JSON token.
 */
namespace PelmeDor.P600.Builder
{
    using Newtonsoft.Json.Linq;

    public interface ICPUBuilder
    {
        JToken GetDevice();
    }
}

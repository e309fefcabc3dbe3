/*
 * Declares a parameterless getter that returns the cycle list as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetUpdateCycleConfigService
    {
        JArray GetCycleList();
    }
}

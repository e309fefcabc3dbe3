/*
 * Declares a parameterless getter that returns the update time list as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetUpdateTimeConfigService
    {
        JArray GetUpdateTimeList();
    }
}

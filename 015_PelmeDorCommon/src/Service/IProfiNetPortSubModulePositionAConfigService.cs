/*
 * Declares a lookup that returns the free positions as a JSON array for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetPortSubModulePositionAConfigService
    {
        JArray GetFreePositionList(string param);
    }
}
